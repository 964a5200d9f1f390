/*
 * Moves a sprite along a circle while its width pulses. Each frame it steps forward along its
 * local up axis and turns about z, so its path keeps bending.
 */
using UnityEngine;

namespace UI
{
    public class Bianfu : BTool.BMonoBehaviour
    {
        Transform trans;

        Vector3 scaleDefault;

        float phase;

        public float moveSpeed = 2f;

        public float angleSpeed = 100f;

        public int direction = 1;

        private float speed = 30f;

        private void Awake()
        {
            trans = transform;
            scaleDefault = trans.localScale;
        }

        private float angle;

        protected override void BUpdate()
        {
            base.BUpdate();

            phase += speed * Time.deltaTime;

            if( phase > Mathf.PI * 2)
            {
                phase = 0;
            }

            Vector3 scale = trans.localScale;
            // The sine term maps phase to 0.5–1.0 of the original width. At 30 rad/s that is about
            // 4.8 pulses a second.
            scale.x = scaleDefault.x * (Mathf.Sin(phase) * 0.25f + 0.75f);
            trans.localScale = scale;

            // With moveSpeed 2 and angleSpeed 100 deg/s, the circle radius is about 2 / 1.745 ≈
            // 1.15 units. A direction of -1 reverses the turn.
            trans.Translate(Vector3.up * moveSpeed * Time.deltaTime);
            trans.Rotate(0, 0, angleSpeed * direction * Time.deltaTime);
        }
    }
}
