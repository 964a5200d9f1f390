using BTool;
using Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public class StarList : MonoBehaviour
    {
        public GameObject starListItemPrefab;

        StarListItem_forge[] itmes;

        float itemOutX = -400f;

        private void Awake()
        {
            CreateItems();
        }

        private void CreateItems()
        {
            if (itmes == null)
            {
                itmes = new StarListItem_forge[5];

                for (int i = 0; i < itmes.Length; ++i)
                {
                    GameObject go = (GameObject)Instantiate(starListItemPrefab);
                    go.transform.SetParent(this.transform);
                    go.transform.localPosition = new Vector3(itemOutX, -40 + i * 72, 0);
                    go.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
                    itmes[i] = go.GetComponent<StarListItem_forge>();
                    itmes[i].star.sprite = (Sprite)Resources.Load(UISpritePath.Star.colors[i],typeof(Sprite));

                    if (i == 0)
                        itmes[i].btnL.gameObject.SetActive(false);
                    if (i == 4)
                        itmes[i].btnR.gameObject.SetActive(false);
                }
            }
        }

        internal void In()
        {
            gameObject.SetActive(true);

            StartCoroutine(InDelay());
        }

        IEnumerator InDelay()
        {
            for (int i = 0; i < itmes.Length; ++i)
            {
                if (itmes[i].gameObject.activeSelf)
                {
                    if (itmes[i].transform.localPosition.x < -10f)
                    {
                        BTools.Move(itmes[i].transform, new Vector3(0, itmes[i].transform.localPosition.y, itmes[i].transform.localPosition.z),0.3f);

                        yield return new WaitForSeconds(0.1f);
                    }
                }
            }

            StopCoroutine("InDelay");
        }

        internal void Out()
        {
            for (int i = 0; i < itmes.Length; ++i)
            {
                itmes[i].transform.localPosition = new Vector3(itemOutX, itmes[i].transform.localPosition.y, itmes[i].transform.localPosition.z);
            }
        }

        internal void Refresh()
        {
            for (int i = 4; i >= 0; --i)
            {
                itmes[i].SetContent(i, Global.Self.ItemManager.Stars[i]);

                if (itmes[i].count == 0)
                {
                    if (i > 0)
                    {
                        if (i == 4)
                        {
                            itmes[i].gameObject.SetActive(false);
                            itmes[i].transform.localPosition = new Vector3(itemOutX, itmes[i].transform.localPosition.y, itmes[i].transform.localPosition.z);
                        }
                        else
                        {
                            bool b = itmes[i + 1].gameObject.activeSelf;

                            itmes[i].gameObject.SetActive(b);

                            if (!b)
                                itmes[i].transform.localPosition = new Vector3(itemOutX, itmes[i].transform.localPosition.y, itmes[i].transform.localPosition.z);
                        }
                    }
                }
                else
                {
                    itmes[i].gameObject.SetActive(true);
                }
            }

            if (gameObject.activeInHierarchy)
            {
                In();
            }
        }
    }
}
