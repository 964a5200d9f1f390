/*
 * Share button that takes a screenshot and hands it to AndoridSDK for sharing on Android. The
 * first successful share rewards one star. When placed under a DialogPause it hides all popups
 * before the shot, then reopens the pause panel and pauses the game again.
 */
using UnityEngine;
using BTool;
using Core;

namespace UI
{
    public class BtnShare : MonoBehaviour
    {
        DialogPause dialogPause = null;

        void Start()
        {
            // A null result means the button is not inside the pause dialog, which turns off the
            // popup hiding and restoring.
            dialogPause = transform.parent.GetComponent<DialogPause>();

            BTools.SetButtonEvent(transform, OnCli);
        }

        /// <summary>
        /// Calls the handler as a button release, since OnCli acts only when isDown is false.
        /// </summary>
        public void FirstShareIconCli()
        {
            OnCli(false);
        }

        string imgPath = string.Empty;
        void OnCli(bool isDown)
        {
            if (!isDown)
            {
                if (dialogPause)
                    PopupManager.Self.ShowAll(false);

                imgPath = Application.persistentDataPath + "/CutScreenImg.jpg";

                BTools.ScreenShot(imgPath, ScreenShotSuccess);
                SoundManager.Self.OpenWindow_BtnNormal();
            }
        }


        void ScreenShotSuccess(Sprite sprite)
        {
            if (Application.isEditor)
            {
                Debug.Log("ScreenShotSuccess");
            }

            if (Application.platform == RuntimePlatform.Android)
            {
                // Passes this object's name and the method name "ShareSuccess" along with the
                // image path.
                AndoridSDK.Self.Share(imgPath,gameObject.name, "ShareSuccess");
            }

            if (dialogPause)
            {
                PopupManager.Self.Popup(SceneWar.self.panelPausePrefab, Vector3.zero);
				dialogPause.GamePause();
            }
        }

        /// <summary>
        /// The star reward at index 2 and the save happen only while Global.Self.HasShare is false;
        /// ShareFinish is called right after.
        /// </summary>
        void ShareSuccess(string callbackStr)
        {
            if (!Global.Self.HasShare)
            {
                int index = 2;
                Global.Self.ItemManager.Stars[index]++;
                RemindFly.ShowNewRemind(RemindFly.RemindFlyType.Star, index, "+1");
                Global.Self.ShareFinish();
                Global.Self.SavePlayerData();
            }


            if (transform.parent)
            {
                DialogPause dp = transform.parent.GetComponent<DialogPause>();

                if (dp)
                {
                    // Re-initialises the pause dialog after a share.
                    dp.Init();
                }
            }
        }

    }
}
