/*
 * Displays the four odds values and the price of a lucky draw, and animates its four icons.
 * StartRotate spins the icons from Update until it is turned off, which also resets their angles.
 * StartScale makes fading, growing copies of chosen icons, and DelGo removes them once the effect
 * ends or another StartScale begins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Core;

namespace UI
{
    public class LuckyPay : MonoBehaviour
    {

        public Text[] texts;
        public Text btnText;
        public Transform box;
        private bool canRotate = false;

        public Transform[] icons = new Transform[4];
        private GameObject[] clones = new GameObject[4];

        /// <summary>
        /// In degrees per second, applied with a negative sign, so the icons turn clockwise; at 60
        /// frames per second each icon turns about 21.7 degrees per frame.
        /// </summary>
        float rotateSpeed = 1300;

        internal void Init(StarLuckyManager.Lucky starLucky)
        {
            texts[0].text = starLucky.ratios[0] + "%";
            texts[1].text = starLucky.ratios[1] + "%";
            texts[2].text = starLucky.ratios[2] + "%";
            // The fourth odds value is halved by integer division before it is shown; for example,
            // 15 is shown as "7%".
            texts[3].text = starLucky.ratios[3] / 2 + "%";

            btnText.text = starLucky.pay + "";

        }


        internal void StartRotate(bool rotate)
        {
            canRotate = rotate;
            // Stopping puts all four icons back to zero rotation, so the next spin begins from the
            // rest pose.
            if (!canRotate)
            {
                for (int i = 0; i < 4; i++)
                {
                    icons[i].localEulerAngles = Vector3.zero;
                }
            }
        }

        internal void StartScale(List<int> canScaleIndex)
        {
            float duration = 1.5F;
            // Copies still fading from an earlier call go now, so each call's DelGo removes its own.
            DelGo();
            for (int i = 0; i < canScaleIndex.Count; i++)
            {
                int index = canScaleIndex[i];
                // Each index must be 0 to 3, because both icons and clones hold four entries; the
                // copy takes the icon's parent, position and scale, so it starts exactly over the
                // original.
                clones[index] = Instantiate(icons[index].gameObject) as GameObject;
                clones[index].transform.SetParent(icons[index].parent);
                clones[index].transform.localPosition = icons[index].localPosition;
                clones[index].transform.localScale = icons[index].localScale;
                BTool.BTools.Alpha(clones[index].transform, 0, duration);
                BTool.BTools.Scale(clones[index].transform, new Vector3(2, 2, 2), duration);
            }
            // The cleanup is timed to the 1.5 fade and scale, so the copies are removed when they
            // have fully faded out.
            Invoke("DelGo", duration);
        }

        void DelGo()
        {
            for (int i = 0; i < 4; i++)
            {
                if (clones[i] != null)
                {
                    Object.Destroy(clones[i]);
                }
            }

            // Any pending timed DelGo is cancelled, so a direct call from StartScale drops the
            // earlier timer before the new one is scheduled.
            CancelInvoke("DelGo");
        }

        void Update()
        {
            if (canRotate)
            {
                for (int i = 0; i < 4; i++)
                {
                    icons[i].Rotate(0, 0, -rotateSpeed * Time.deltaTime);
                }
            }
        }
    }
}
