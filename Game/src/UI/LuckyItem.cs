/*
 * Animates one reward from a lucky result panel, either a star sprite or an equipment item.
 * SetContent stores the item and resets the visuals. In then runs a chain of tween callbacks:
 * StartIn, ShineIn, MoveToPos, a delayed MoveToPosDelay, then ToPosEnd, which allows clicks.
 * ItemCli fades a star away or flies equipment to the panel's package icon. Once the item has
 * switched itself off, TestToClose closes the panel when no sibling item is still active.
 */
using UnityEngine;
using Core;
using BTool;
using UnityEngine.UI;

namespace UI
{
    public class LuckyItem : MonoBehaviour
    {
        public Transform shine;

        public Image starItem;

        public EquipItem equipItem;

        internal Item item;

        Vector3 toPos;
        bool canCli;

        /// <summary>
        /// Children are forced active here, so Hide hides them with zero alpha and scale rather
        /// than by deactivating them.
        /// </summary>
        void Awake()
        {
            if (!shine.gameObject.activeInHierarchy)
            {
                shine.gameObject.SetActive(true);
            }
            if (!starItem.gameObject.activeInHierarchy)
            {
                starItem.gameObject.SetActive(true);
            }
            if (!equipItem.gameObject.activeInHierarchy)
            {
                equipItem.gameObject.SetActive(true);
            }
            Hide();

        }
        // Use this for initialization
        void Start()
        {
            // Starts inactive after the first activation; In switches the object back on when it
            // is needed.
            gameObject.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
            // Spins the shine about z at 30 degrees per second of frame time.
            shine.Rotate(0, 0, 30 * Time.deltaTime);
        }

        internal void SetContent(Item item)
        {
            this.item = item;
            Hide();
        }

        internal void In(Vector3 toPos)
        {
            // Clicks stay blocked until the chain ends in ToPosEnd.
            canCli = false;
            gameObject.SetActive(true);
            this.toPos = toPos;
            // Compares exact types, so subclasses do not match; any other item type shows nothing
            // and never becomes clickable.
            if (item.GetType() == typeof(Item_Star))
            {
                starItem.enabled = true;
                equipItem.gameObject.SetActive(false);
                // ColorQuality is used as an index into the star sprite path array.
                starItem.sprite = Resources.Load(UISpritePath.Star.colors[((Item_Star)item).ColorQuality], typeof(Sprite)) as Sprite;
                StartIn(starItem.transform);
            }
            else if (item.GetType() == typeof(Item_Equip))
            {
                starItem.enabled = false;
                equipItem.gameObject.SetActive(true);
                equipItem.SetContent((Item_Equip)item);
                StartIn(equipItem.transform);
            }
        }

        void Hide()
        { 
            shine.Alpha(0);
            starItem.transform.Alpha(0);
            equipItem.transform.Alpha(0);

            shine.Scale(Vector3.zero);
            // Content starts at 3x scale, so StartIn shrinks it to 1 while it fades in.
            starItem.transform.Scale(new Vector3(3, 3, 3));
            equipItem.transform.Scale(new Vector3(3, 3, 3));
        }

        void StartIn(Transform target)
        {
            float costTime = 0.3f;
            // Returns to the parent's origin, because a previous run left the object at toPos or
            // at the package icon.
            transform.localPosition = Vector3.zero;
            target.Alpha(1, costTime, BTween.EaseType.ExpoEaseIn);
            // The whole entry takes 0.3s of fade and scale, 0.3s of shine, a 0.3s wait and a 0.5s
            // move, which is 1.4s before the item can be clicked.
            target.Scale(Vector3.one, costTime, BTween.EaseType.ExpoEaseIn, ShineIn);
            SoundManager.Self.OpenStarBox();
        }

        void ShineIn()
        {
            float costTime = 0.3f;
            shine.Alpha(1, costTime);
            shine.Scale(Vector3.one, costTime, BTween.EaseType.ExpoEaseOut, MoveToPos);
        }

        void MoveToPos()
        {
            // Invoke finds the method by its name, so this string must match MoveToPosDelay
            // exactly.
            Invoke("MoveToPosDelay", 0.3f);
        }

        void MoveToPosDelay()
        {
            transform.Move(toPos, 0.5f, true, ToPosEnd);
        }

        void ToPosEnd()
        {
            canCli = true;
        }
        public void ItemCli()
        {
            if (canCli)
            {
                float costTime = 0.2f;
                if (item.GetType() == typeof(Item_Star))
                {
                    shine.Alpha(0, costTime);
                    shine.Scale(Vector3.zero, costTime);
                    shine.Alpha(0, costTime);
                    starItem.transform.Alpha(0, costTime, StarItemOutEnd);
                    RemindFly.ShowNewRemind(RemindFly.RemindFlyType.Star, ((Item_Star)item).ColorQuality, "+1");

                    SoundManager.Self.StarInlay_StarUpgrade_EquipUpgrade();
                }
                else if (item.GetType() == typeof(Item_Equip))
                {
                    shine.Alpha(0, costTime);
                    shine.Scale(Vector3.zero, costTime);
                    transform.Move(SceneMain.self.panelStarLucky.luckyPackageIcon.transform.position, 0.3f, true, BTween.EaseType.Linear, EquipMoveFinish);

                }
                // Cleared so that repeated clicks cannot restart the exit tweens.
                canCli = false;
            }
        }

        void StarItemOutEnd()
        {
            gameObject.SetActive(false);
            TestToClose();
        }
        void EquipMoveFinish()
        {
            SceneMain.self.panelStarLucky.luckyPackageIcon.Refresh(true);
            // Resets alpha and scale, so the next In starts again from 3x.
            Hide();
            gameObject.SetActive(false);
            TestToClose();

            SoundManager.Self.PutOnEquip_RefreshPackage();
        }

        void TestToClose()
        {
            bool allInactive = true;
            // The item deactivates itself before this check runs, so only the last item to finish
            // calls ResultOut.
            for (int i = 0; i < SceneMain.self.panelStarLucky.lucktItems.Length; i++)
            {
                if (SceneMain.self.panelStarLucky.lucktItems[i].gameObject.activeInHierarchy)
                {
                    allInactive = false;
                }
            }
            if (allInactive)
            {
                SceneMain.self.panelStarLucky.ResultOut();
            }
        }
    }
}
