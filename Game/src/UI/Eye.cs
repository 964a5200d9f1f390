/*
 * Blinks an eye at random intervals. A 0.5–3 s countdown triggers a squash of the y scale and then
 * a restore, and the countdown restarts only after the restore finishes.
 */
using UnityEngine;
using BTool;

namespace UI
{
    public class Eye : BMonoBehaviour
    {
        Transform trans;

        float time;

        float timer;

        Vector3 scale = Vector3.zero;

        private void Awake()
        {
            trans = transform;

            timer = Random.Range(0.5f, 3f);
        }

        protected override void BUpdate()
        {
            base.BUpdate();

            // While a blink runs, the timer sits at or below zero, so no second blink can start.
            if(timer > 0)
            {
                timer -= Time.deltaTime;

                if(timer <= 0)
                {
                    Blink();
                }
            }
        }

        private void Blink()
        {
            // Captures the open scale only once, before any squash, so later blinks restore the
            // true size.
            if (scale == Vector3.zero)
                scale = trans.localScale;

            // Flattens y to 0.1 in 0.1 s. CloseEnd then restores it and OpenEnd rearms the timer.
            BTools.Scale(trans, new Vector3(scale.x, 0.1f, scale.z), 0.1f, CloseEnd);
        }

        void CloseEnd()
        {
            BTools.Scale(trans, scale, 0.1f, OpenEnd);
        }

        void OpenEnd()
        {
            timer = Random.Range(0.5f, 3f);
        }
    }
}
