/*
 * Turns its transform about the Z axis at 200 degrees per second in the negative direction, scaled
 * by frame time.
 */
using UnityEngine;

namespace UI
{
    public class DialogWaiting : MonoBehaviour
    {
        Transform trans;

        void Awake()
        {
            trans = transform;
        }

        void Update()
        {
            trans.Rotate(0, 0, -Time.deltaTime * 200f);
        }
    }
}
