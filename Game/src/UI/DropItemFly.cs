/*
 * Animates loot drops using pooled instances. Each item is thrown from a world position and
 * bounces under gravity on a shared floor line until its bounce speed is small. It then tweens to
 * a target, refreshes the hero's gain display and fades out, and deactivation returns it to the
 * per-path static pool for reuse by GetItem. Init must run before CreateAItem, and the static
 * Destroy leaves the pool null until Init runs again.
 */
using Core;
using System.Collections.Generic;
using UI;
using UnityEngine;


namespace UI
{
    public class DropItemFly : BTool.BMonoBehaviour
    {
        /// <summary>
        /// Offset above floorY at which a falling item counts as landed.
        /// </summary>
        public float itemHeight = 10;

        float gravity = 2000;

        /// <summary>
        /// Keyed by prefab path; inactive entries are free for reuse.
        /// </summary>
        private static Dictionary<string, List<DropItemFly>> dropItemsPool = new Dictionary<string, List<DropItemFly>>();
        private static Transform flyParent;
        private static float floorY = 0;

        private Transform trans;
        private Vector3 toPos;

        private bool canDrop = false;

        private float speedX;
        private float speedY;
        private float currSpeedY;

        /// <summary>
        /// Local scale captured in Awake; FlyFinish doubles it and SetInfo restores it on reuse.
        /// </summary>
        private Vector3 scale;

        private DropItemSound dropItemSound;

        void Awake()
        {
            trans = this.transform;
            scale = trans.localScale;

            dropItemSound = this.GetComponent<DropItemSound>();
        }

        /// <summary>
        /// Moves x at constant speed and y under gravity in local space, checking for a landing
        /// only while falling. Each landing halves speedY and relaunches with it until speedY is 50
        /// or less. From 500 the bounces go at 250, 125, 62.5 and 31.25, and the landing after
        /// 31.25 stops the item and starts its flight.
        /// </summary>
        protected override void BUpdate()
        {
            base.BUpdate();

            if (canDrop)
            {
                Vector3 pos = trans.localPosition;
                pos.x += speedX * Time.deltaTime;
                pos.y += currSpeedY * Time.deltaTime;
                currSpeedY -= gravity * Time.deltaTime;
                trans.localPosition = pos;

                if (currSpeedY < 0)
                {
                    // floorY is compared with localPosition, so Init's floorPosY must be in
                    // flyParent's local space.
                    if (trans.localPosition.y <= floorY + itemHeight)
                    {
                        if (speedY > 50)
                        {
                            speedY *= 0.5f;
                            currSpeedY = speedY;
                        }
                        else
                        {
                            canDrop = false;
                            StartFly();
                        }
                    }
                }
            }
        }

        private void SetInfo(Vector3 fromPos, Vector3 toPos)
        {
            BTool.BTools.Scale(this.transform, scale);

            this.transform.position = fromPos;
            this.toPos = toPos;

            // Speeds scale with screen height: at 1080 pixels speedX falls in -540 to 540 and
            // speedY in 864 to 1188.
            speedX = Random.Range(-Screen.height * 0.5f, Screen.height * 0.5f);
            speedY = currSpeedY = Random.Range(Screen.height * 0.8f, Screen.height * 1.1f);

            canDrop = true;
        }

        /// <summary>
        /// Tweens to the stored target in 0.5 s, then calls FlyFinish; the sound plays here and
        /// again on arrival.
        /// </summary>
        private void StartFly()
        {
            BTool.BTools.Move(this.transform, this.toPos, 0.5f, true, BTool.BTween.EaseType.Linear, FlyFinish);
            if (dropItemSound != null)
            {
                dropItemSound.PlaySound();
            }
        }

        /// <summary>
        /// Grows to double size and fades out over 0.3 s; ScaleFinish then deactivates the item,
        /// which frees it in the pool.
        /// </summary>
        private void FlyFinish()
        {
            SceneWar.self.bigStateHero.OnRefreshWarGain();
            BTool.BTools.Scale(this.transform, scale * 2, 0.3f);
            BTool.BTools.Alpha(this.transform, 0, 0.3f, ScaleFinish);
            if (dropItemSound != null)
            {
                dropItemSound.PlaySound();
            }
        }

        private void ScaleFinish()
        {
            this.gameObject.SetActive(false);
        }

        private void DestroyItem()
        {
            Destroy(this.gameObject);
        }

        public static void Init(Transform parent, float floorPosY)
        {
            DropItemFly.flyParent = parent;
            DropItemFly.floorY = floorPosY;
            DropItemFly.dropItemsPool = new Dictionary<string, List<DropItemFly>>();
        }

        public static GameObject CreateAItem(string prefabPath, Vector3 fromPos, Vector3 toPos)
        {
            DropItemFly dropItem = GetItem(prefabPath);
            dropItem.SetInfo(fromPos, toPos);

            return dropItem.gameObject;
        }

        public static void Destroy()
        {
            foreach (List<DropItemFly> items in dropItemsPool.Values)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    // The check skips entries Unity has already destroyed, such as those torn down
                    // with their scene.
                    if (items[i])
                    {
                        items[i].DestroyItem();
                    }
                }
                items.Clear();
            }
            dropItemsPool.Clear();
            dropItemsPool = null;
        }

        /// <summary>
        /// Reuses the first inactive item for the path, restoring the alpha that FlyFinish faded to
        /// 0. Otherwise it creates one, adding a new list when the path is first seen.
        /// </summary>
        static DropItemFly GetItem(string prefabPath)
        {
            if (dropItemsPool.ContainsKey(prefabPath))
            {
                List<DropItemFly> items = dropItemsPool[prefabPath];
                for (int i = 0; i < items.Count; i++)
                {
                    if (!items[i].gameObject.activeSelf)
                    {
                        BTool.BTools.Alpha(items[i].transform, 1);
                        items[i].gameObject.SetActive(true);
                        return items[i];
                    }
                }

                //for循环里没return说明没可用的，创建一个
                DropItemFly newItem = CreateNewToPool(prefabPath);
                items.Add(newItem);
                return newItem;
            }
            else
            {
                List<DropItemFly> newItems = new List<DropItemFly>();
                DropItemFly newItem = CreateNewToPool(prefabPath);
                newItems.Add(newItem);
                dropItemsPool.Add(prefabPath, newItems);

                return newItem;
            }
        }

        /// <summary>
        /// Loads the prefab, instantiates it under flyParent, and sets its badge icon when it has a
        /// DropBadge; the result stays null when nothing loads at prefabPath.
        /// </summary>
        static DropItemFly CreateNewToPool(string prefabPath)
        {
            DropItemFly dropItem = null;
            UnityEngine.Object prefab = Resources.Load(prefabPath, typeof(GameObject));
            if (prefab)
            {
                GameObject item = GameObject.Instantiate(prefab) as GameObject;
                dropItem = item.GetComponent<DropItemFly>();
                dropItem.transform.SetParent(flyParent);

                DropBadge dropBadge = item.GetComponent<DropBadge>();
                if (dropBadge)
                {
                    dropBadge.InitIcon();
                }

            }

            return dropItem;
        }
    }
}
