/*
 * Manages a column of five forge rows, one per star colour. Awake builds them off to the left,
 * Refresh updates counts and decides which rows are visible, In slides visible rows into place one
 * after another, and Out snaps them all back. Rows hidden by Refresh are parked at the off-screen
 * x, so In animates them when they reappear.
 */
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

        StarListItem_forge[] items;

        /// <summary>
        /// Off-screen local x used for parked rows.
        /// </summary>
        float itemOutX = -400f;

        private void Awake()
        {
            CreateItems();
        }

        private void CreateItems()
        {
            // The null check means repeated calls build the rows only once.
            if (items == null)
            {
                items = new StarListItem_forge[5];

                for (int i = 0; i < items.Length; ++i)
                {
                    GameObject go = (GameObject)Instantiate(starListItemPrefab);
                    go.transform.SetParent(this.transform);
                    // Rows stack upward 72 apart: y is -40, 32, 104, 176 and 248 for colours 0–4.
                    go.transform.localPosition = new Vector3(itemOutX, -40 + i * 72, 0);
                    go.transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
                    items[i] = go.GetComponent<StarListItem_forge>();
                    items[i].star.sprite = (Sprite)Resources.Load(UISpritePath.Star.colors[i],typeof(Sprite));

                    // The lowest colour has no left button and the highest has no right button.
                    if (i == 0)
                        items[i].btnL.gameObject.SetActive(false);
                    if (i == 4)
                        items[i].btnR.gameObject.SetActive(false);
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
            for (int i = 0; i < items.Length; ++i)
            {
                if (items[i].gameObject.activeSelf)
                {
                    // Only rows still left of -10 move, so rows already in place neither
                    // re-animate nor add delay.
                    if (items[i].transform.localPosition.x < -10f)
                    {
                        BTools.Move(items[i].transform, new Vector3(0, items[i].transform.localPosition.y, items[i].transform.localPosition.z),0.3f);

                        // Rows start 0.1 s apart, and each moves over 0.3 s.
                        yield return new WaitForSeconds(0.1f);
                    }
                }
            }

            StopCoroutine("InDelay");
        }

        internal void Out()
        {
            for (int i = 0; i < items.Length; ++i)
            {
                items[i].transform.localPosition = new Vector3(itemOutX, items[i].transform.localPosition.y, items[i].transform.localPosition.z);
            }
        }

        internal void Refresh()
        {
            // Runs from colour 4 down, so each row can read the already-decided visibility of the
            // row above it.
            for (int i = 4; i >= 0; --i)
            {
                items[i].SetContent(i, Global.Self.ItemManager.Stars[i]);

                // A row with no stars stays visible only if the next higher row is visible, and
                // colour 0 is never hidden here. For example, counts 3,0,0,2,0 hide only colour 4,
                // and counts 3,0,0,0,0 hide colours 1 through 4.
                if (items[i].count == 0)
                {
                    if (i > 0)
                    {
                        if (i == 4)
                        {
                            items[i].gameObject.SetActive(false);
                            items[i].transform.localPosition = new Vector3(itemOutX, items[i].transform.localPosition.y, items[i].transform.localPosition.z);
                        }
                        else
                        {
                            bool nextActive = items[i + 1].gameObject.activeSelf;

                            items[i].gameObject.SetActive(nextActive);

                            if (!nextActive)
                                items[i].transform.localPosition = new Vector3(itemOutX, items[i].transform.localPosition.y, items[i].transform.localPosition.z);
                        }
                    }
                }
                else
                {
                    items[i].gameObject.SetActive(true);
                }
            }

            // Slides in newly shown rows only while the list is on screen.
            if (gameObject.activeInHierarchy)
            {
                In();
            }
        }
    }
}
