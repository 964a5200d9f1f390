/*
 * Scrolls a cloud sprite leftward at a speed scaled to screen width, and wraps it back past the
 * right side once all of it has left the left side.
 */
using UnityEngine;
using BTool;

namespace UI
{
    public class Cloud : BMonoBehaviour
    {
        Transform trans;

        SpriteRenderer spriteRenderer;

        float spriteW;
        public float moveSpeed = 10f;

        private void Awake()
        {
            trans = transform;
            spriteRenderer = GetComponent<SpriteRenderer>();
            float size = BTools.ScreenSides[2].x * 2 / Screen.width;
            // Sprite width in world units is texture pixels times x scale times the
            // ScreenSides-derived per-pixel factor. Its width is used to wait until the whole
            // sprite is past the edge.
            spriteW = spriteRenderer.sprite.textureRect.width * trans.localScale.x * size;
            // On a 1000-pixel-wide screen with y scale 1, the default of 10 stays 10; at 2000
            // pixels it becomes 20.
            moveSpeed *= Screen.width * 0.001f * Mathf.Abs(trans.localScale.y);
        }

        protected override void BUpdate()
        {
            base.BUpdate();

            trans.Translate(-moveSpeed * Time.deltaTime, 0, 0);

            if(trans.position.x < BTools.ScreenSides[0].x - spriteW)
            {
                Vector3 pos = trans.position;
                // Respawns between ScreenSides[2].x and 1.5 times it, so clouds re-enter at
                // staggered distances.
                pos.x = BTools.ScreenSides[2].x + Random.Range(0,BTools.ScreenSides[2].x * 0.5f);
                trans.position = pos;
            }
        }
    }
}
