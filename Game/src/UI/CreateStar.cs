/*
 * At Start, scatters copies of the star prefab over a top band of the screen. It makes one batch
 * of small stars and one of larger stars, each parented to this object with a random position and
 * size.
 */
using UnityEngine;
using BTool;

namespace UI
{
    public class CreateStar : MonoBehaviour
    {
        public GameObject star;

        float screenH;

        public float yMin = 0.8f;
        public float yMax = 1f;

        public int smallCount = 30;
        public int bigCount = 10;

        private void Start()
        {
            screenH = BTools.ScreenSides[1].y * 2;

            CreateStars(smallCount, 0.0001f, 0.0002f);

            CreateStars(bigCount, 0.0001f, 0.0004f);
        }

        void CreateStars(int count, float scaleMin, float scaleMax)
        {
            float size = 0;

            for(int i=0; i < count; ++i)
            {
                GameObject go = Instantiate(star) as GameObject;
                go.transform.parent = this.transform;

                Vector3 pos = Vector3.zero;

                pos.x = Random.Range(BTools.ScreenSides[0].x, BTools.ScreenSides[2].x);
                // The vertical band starts at ScreenSides[3].y and spans yMin to yMax of screenH.
                // The defaults 0.8–1.0 keep stars in the top fifth.
                pos.y = Random.Range(BTools.ScreenSides[3].y + screenH * yMin, BTools.ScreenSides[3].y + screenH * yMax);

                go.transform.localPosition = pos;

                // Scale tracks screen height. At 1080 pixels, small stars get 0.108–0.216 and big
                // ones 0.108–0.432.
                size = Screen.height * Random.Range(scaleMin,scaleMax);
                go.transform.localScale = new Vector3(size, size, size);
            }
        }
    }
}
