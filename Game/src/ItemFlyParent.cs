/*
 * Holds a floor transform and exposes the live instance through static self.
 */
using UnityEngine;

public class ItemFlyParent : MonoBehaviour 
{
    public Transform floorY;

    public static ItemFlyParent self;
    void OnDestroy()
    {
        self = null;
    }

    void Awake()
    {
        self = this;
    }
}
