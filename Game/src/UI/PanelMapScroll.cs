/*
 * Runs a horizontal, draggable strip of twelve map buttons in the level panel. Awake derives zone
 * edges and side lines from the positions of the two count texts. CreateBtnMapItems builds the
 * buttons once. Each frame, Update moves every button by the drag delta, shapes scale, height and
 * alpha near the edges, and counts faded buttons per side. Clicking a closed paid map starts a
 * store purchase, and the purchase callback unlocks it.
 */
using UnityEngine;
using UnityEngine.UI;
using BTool;
using BTool.ButtonEvent;
using Core;

namespace UI
{
    public class PanelMapScroll : MonoBehaviour
    {
        public Text textL;
        public Text textR;
        public GameObject btnMapItemPrefab;
        public Transform mapListHolder;

        /// <summary>
        /// Filled once by CreateBtnMapItems. Update and RefreshMapItems index it directly, so it
        /// must exist before the first Update.
        /// </summary>
        private BtnMapItem[] btnMapItems;
        /// <summary>
        /// Inner edges of the full-size zone, 0.7 item widths inside the text anchors. Items left
        /// of leftX or right of rightX shrink, drop and fade.
        /// </summary>
        private float leftX;
        private float rightX;
        private BMath.KB kbScaleL;
        private BMath.KB kbScaleR;
        private BMath.KB kbPosYL;
        private BMath.KB kbPosYR;
        private BMath.KB kbAlphaL;
        private BMath.KB kbAlphaR;

        private PanelLevel panelLevel;
        private ShopManager shopManager;

        private bool canDrag = false;
        private bool isTouching = false;
        /// <summary>
        /// Drag delta fed to the scroll each frame. While touching, it is the latest drag; after
        /// release it decays toward zero.
        /// </summary>
        private Vector3 currTouchDelta = Vector3.zero;
        public float dragSpeed = 1.0f;
        private float itemW = 165.0f;
        private int mapCount = 12;

        private void Awake()
        {
            panelLevel = GetComponent<PanelLevel>();

            // 底座
            transform.localPosition = Vector3.zero;
            // Example: with itemW 165 and a left text anchor at x -400, leftX is -400 + 115.5 =
            // -284.5.
            leftX = textL.transform.parent.localPosition.x + itemW * 0.7f;
            rightX = textR.transform.parent.localPosition.x - itemW * 0.7f;
            // 缩放比
            kbScaleL = BMath.GetKB(textL.transform.parent.localPosition.x, 0.45f, leftX, 1f);
            kbScaleR = BMath.GetKB(textR.transform.parent.localPosition.x, 0.45f, rightX, 1f);
            // 高度
            kbPosYL = BMath.GetKB(textL.transform.parent.localPosition.x, -145f, leftX, -195f);
            kbPosYR = BMath.GetKB(textR.transform.parent.localPosition.x, -145f, rightX, -195f);
            // Alpha值
            kbAlphaL = BMath.GetKB(textL.transform.parent.localPosition.x, 0, leftX - itemW * 0.4f, 1);
            kbAlphaR = BMath.GetKB(textR.transform.parent.localPosition.x, 0, rightX + itemW * 0.4f, 1);
            textL.text = "0";
            textR.text = "0"; 
        }

        internal void CreateBtnMapItems()
        {
            // Buttons are built, and the back and achievement buttons reparented, only on the
            // first call; later calls just refresh.
            if (btnMapItems == null)
            {
                btnMapItems = new BtnMapItem[mapCount];
                for (int i = 0; i < btnMapItems.Length; i++)
                {
                    GameObject btnMap = (GameObject)Instantiate(btnMapItemPrefab);
                    btnMap.name = "BtnMap_" + i;
                    btnMap.transform.SetParent(mapListHolder);
                    Vector3 posBtnMap = Vector3.zero;
                    // Item i starts at leftX + 50 + 165 * i, so item 2 sits 380 units right of
                    // leftX.
                    posBtnMap.x = leftX + 50 + i * itemW;
                    btnMap.transform.localPosition = posBtnMap;
                    btnMap.transform.localScale = Vector3.one;

                    btnMapItems[i] = btnMap.GetComponent<BtnMapItem>();
                    BTools.SetButtonParamEvent(btnMapItems[i].transform, this.BtnMapItemCli, i);
                }

                panelLevel.btnBack.SetParent(transform);
                panelLevel.btnAchievement.SetParent(transform);
            }
            RefreshMapItems();

        }

        internal void RefreshMapItems()
        {
            for (int i = 0; i < btnMapItems.Length; i++)
            {
                if (i < Global.Self.LevelManager.Maps.Length)
                {
                    if (Global.Self.LevelManager.Maps[i].IsOpen)
                        btnMapItems[i].SetContent(i, true);
                    else
                        btnMapItems[i].SetContent(i, false);
                }
                else
                    btnMapItems[i].SetContent(i, false);
            }
        }

        void Update()
        {
            for (int i = 0; i < btnMapItems.Length; i++)
            {
                Vector3 tPos = btnMapItems[i].trans.localPosition;
                float tScale = btnMapItems[i].trans.localScale.x;

                // Bounds shift by i * itemW so the row moves as one. For item 0 they are -1534.5
                // and -280, giving 1254.5 units of travel.
                float btnMapsMinX = -((mapCount * itemW) - itemW * 2.7f) + i * itemW;
                float btnMapsMaxX = -(280) + i * itemW;

                tPos.x = BScroll.ScrollUpdate(tPos.x, currTouchDelta.x, btnMapsMinX, btnMapsMaxX, 100.0f, isTouching, 0.2f);

                if (tPos.x < leftX)
                {
                    tScale = kbScaleL.k * tPos.x + kbScaleL.b;
                    tPos.y = kbPosYL.k * tPos.x + kbPosYL.b;
                    float alpha = kbAlphaL.k * tPos.x + kbAlphaL.b;
                    BTools.Alpha(btnMapItems[i].trans, alpha);
                }
                else if (tPos.x > rightX)
                {
                    tScale = kbScaleR.k * tPos.x + kbScaleR.b;
                    tPos.y = kbPosYR.k * tPos.x + kbPosYR.b;
                    float alpha = kbAlphaR.k * tPos.x + kbAlphaR.b;
                    BTools.Alpha(btnMapItems[i].trans, alpha);
                }
                else
                {
                    tScale = 1.0f;
                    tPos.y = -195;
                    BTools.Alpha(btnMapItems[i].trans, 1.0f);
                }
                btnMapItems[i].trans.localPosition = tPos;
                btnMapItems[i].trans.localScale = new Vector3(tScale, tScale, tScale);

                // 超出边界，显示两边的文本数量提示
                if (btnMapItems[i].iamge.color.a <= 0 && btnMapItems[i].gameObject.activeInHierarchy)
                {
                    // A button whose alpha reaches 0 is deactivated and counted in the text on its
                    // side of x 0. When its alpha returns above 0, it is reactivated and that
                    // count drops.
                    btnMapItems[i].gameObject.SetActive(false);

                    if (tPos.x < 0)
                        textL.text = "" + (int.Parse(textL.text) + 1);
                    else
                        textR.text = "" + (int.Parse(textR.text) + 1);
                }
                if (btnMapItems[i].iamge.color.a > 0 && !btnMapItems[i].gameObject.activeInHierarchy)
                {
                    btnMapItems[i].gameObject.SetActive(true);

                    if (tPos.x < 0)
                        textL.text = "" + (int.Parse(textL.text) - 1);
                    else
                        textR.text = "" + (int.Parse(textR.text) - 1);
                }
            }

            // 减速
            if (!isTouching)
            {
                // After release the delta loses 20% per frame (10, 8, 6.4, ...) and snaps to zero
                // once its length is under 0.01.
                currTouchDelta += (Vector3.zero - currTouchDelta) * 0.2f;
                if (currTouchDelta.magnitude < 0.01f)
                    currTouchDelta = Vector3.zero;
            }

            // 监听拖拽事件
            if (Application.isEditor)
            {
                // The editor reads the left mouse button; devices read only the first touch.
                if (Input.GetMouseButtonDown(0))
                    OnDown();
                if (Input.GetMouseButton(0))
                    OnMove();
                if (Input.GetMouseButtonUp(0))
                    OnUp();
            }
            else
            {
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                        OnDown();
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                        OnMove();
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                        OnUp();
                }
            }
        }

        #region 滚动事件
        private void OnDown()
        {
            canDrag = true;
            if (canDrag)
            {
                currTouchDelta = Vector3.zero;
                isTouching = true;
            }
        }
        private void OnMove()
        {
            // Only while a press is active does the delta follow the BTools drag delta, scaled by
            // dragSpeed.
            if (canDrag)
                currTouchDelta = BTools.Self.GetDragDelta() * dragSpeed;
        }
        private void OnUp()
        {
            canDrag = false;
            isTouching = false;
        }
        #endregion

        internal void UnlockMap(int index)
        {
            Global.Self.LevelManager.CheckMapByIndex(index);
            Global.Self.LevelManager.Maps[index].SetIsOpen(true);
            RefreshMapItems();
        }


        private void BtnMapItemCli(bool isDown, object mapIndex)
        {
            // Acts on release only. A closed map is offered for purchase if LevelManager lists its
            // index in NeedRMBIndex, otherwise an error sound plays. An open map becomes the
            // current map.
            if (!isDown)
            {
                // 判断是否打开
                if (!btnMapItems[(int)mapIndex].IsOpen)
                {
                    if (Global.Self.LevelManager.NeedRMBIndex.ContainsKey((int)mapIndex))
                    {
                        #region 弹出对话框询问充值
                        if (Application.platform == RuntimePlatform.IPhonePlayer)
                            if (!UI.Shop.NetworkTest())
                                return;
                        // BuyMap indexes Maps[mapIndex] directly, so CheckMapByIndex is called
                        // first for an index beyond the current Maps length.
                        if ((int)mapIndex >= Global.Self.LevelManager.Maps.Length)
                            Global.Self.LevelManager.CheckMapByIndex((int)mapIndex);

                        BuyMap((int)mapIndex);
                        #endregion
                    }
                    else
                        Core.SoundManager.Self.Err();
                    return;
                }

                panelLevel.SetCurrMap((int)mapIndex);
                Core.SoundManager.Self.OpenWindow_BtnNormal();
            }
        }


        private void BuyMap(int mapIndex)
        {
            if (shopManager == null)
                shopManager = ShopManager.Create();

            Global.Self.LevelManager.Maps[mapIndex].isPayingForSelf = true;
            ShopManager.BuyType t = ShopManager.BuyType.Map6;
            // Any index other than 8 buys as Map6 at price 6; index 8 buys as Map9 at price 12.
            int price = 6;
            if (mapIndex == 8)
            {
                t = ShopManager.BuyType.Map9;
                price = 12;
            }
            // The result arrives by name at BuyMapFinishCallback on this GameObject, so that
            // method must keep its name.
            shopManager.CallBuyMap(price, t, gameObject, "BuyMapFinishCallback");
            UI.Shop.DialogWaittingIn(true);
        }

        private void BuyMapFinishCallback(string callbackStr)
        {
            UI.Shop.DialogWaittingIn(false);
            // mapIndex 0 means no successful purchase. Only 5 or 8 can result, chosen by product,
            // not by the index passed to BuyMap.
            int mapIndex = 0;
            if (Application.platform == RuntimePlatform.Android)
            {
                if (!string.IsNullOrEmpty(callbackStr))
                {
                    // Android sends "event&result". For example, "Map9&1" gives event Map9 and
                    // result 1, which selects index 8; a result of 0 or below changes nothing. A
                    // non-numeric result makes int.Parse throw.
                    string[] strs = callbackStr.Split('&');
                    if (strs.Length > 1)
                    {
                        string shopEvent = strs[0];
                        int shopResult = int.Parse(strs[1]);
                        if (shopResult > 0)
                        {
                            if (shopEvent.Equals(ShopManager.BuyType.Map6.ToString()))
                            {
                                mapIndex = 5;
                            }
                            else if (shopEvent.Equals(ShopManager.BuyType.Map9.ToString()))
                            {
                                mapIndex = 8;
                            }
                        }
                    }
                }
            }

            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // iPhone sends the product id, compared with map6Id and map9Id; other platforms
                // leave mapIndex at 0.
                if (callbackStr.Equals(ShopManager.map6Id))
                {
                    mapIndex = 5;
                }
                else if (callbackStr.Equals(ShopManager.map9Id))
                {
                    mapIndex = 8;
                }
            }
            if (mapIndex != 0)
            {
                Global.Self.LevelManager.Maps[mapIndex].PayForMapSuccess();
                panelLevel.panelLevelMapScroll.RefreshMapItems();
                panelLevel.SetCurrMap(mapIndex);
                
            }
        }
    }
}
