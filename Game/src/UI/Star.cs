/*
 * Twinkles a star sprite by oscillating its alpha, with a random starting phase and rate.
 */
using UnityEngine;

namespace UI
{
    public class Star : MonoBehaviour
    {
        SpriteRenderer spriteRenderer;

        float radian;

        float speed;

        void Start ()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();

            radian = Random.Range(0f, Mathf.PI * 2f);

            speed = Random.Range(Mathf.PI / 20f, Mathf.PI / 10f);
        }

        void StarUpdate()
        {
            radian += speed;

            if (radian > Mathf.PI * 2)
            {
                radian = 0;
            }

            Color color = spriteRenderer.color;
            // Alpha follows (sin + 1) / 2, ranging from 0 to 1. The phase step is fixed per call
            // and not scaled by frame time.
            color.a = (Mathf.Sin(radian) + 1) * 0.5f;
            spriteRenderer.color = color;
        }
    }
}
