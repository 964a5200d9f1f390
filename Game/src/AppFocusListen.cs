/*
 * Tracks app focus changes: outside the "War" scene and while not shopping, it saves player data
 * when focus is lost and reloads it on return. On Android it also tells AndoridSDK when the app is
 * left and resumed through the Home key, which Update flags.
 */
using UnityEngine;
using Core;

public class AppFocusListen : MonoBehaviour
{
    /// <summary>
    /// Set by the first focus-loss save, so ReadPlayerData only runs on focus gain once a save has
    /// happened in this session.
    /// </summary>
    private bool canUseFocusSave = false;

    private void Update()
    {
        // The flag stays set until a later focus gain on Android consumes it.
        if (Input.GetKeyDown(KeyCode.Home))
            AndoridSDK.Self.isKeyHomePress = true;
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (!Application.loadedLevelName.Equals("War") && !ShopManager.isShopping)
        {
            if (!focusStatus)
            {
                Global.Self.SavePlayerData();
                canUseFocusSave = true;
            }
            else
            {
                if (canUseFocusSave)
                    Global.Self.ReadPlayerData();
            }
        }

        if(Application.platform == RuntimePlatform.Android)
        {
            if (!focusStatus && AndoridSDK.Self.isKeyHomePress)
                AndoridSDK.Self.OnExitByHome();

            // Clearing the flag after AppOnFous means a later focus loss without another Home
            // press does not call OnExitByHome.
            if (focusStatus && AndoridSDK.Self.isKeyHomePress)
            {
                AndoridSDK.Self.AppOnFous();
                AndoridSDK.Self.isKeyHomePress = false;
            }
        }
    }
}
