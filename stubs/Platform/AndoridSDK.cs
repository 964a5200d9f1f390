// A plain stand-in, not the real thing: the bridge to the phone's billing, share and ad services, which are
// not rebuilt here. It never takes money and never shares: every order is answered unpaid, and only a test's
// own call (Answer with a paid result, AnswerShared) makes it answer paid or report a share.
using UnityEngine;
using Core;

/// <summary>
/// Bridge to the phone's services. Like the real service it answers an order later, not inside OnOrder: the
/// answer "BuyType&amp;result" goes by name to the callback object's method, and the stand-in sends result 0
/// (unpaid) on the next frame.
/// </summary>
internal class AndoridSDK : MonoBehaviour
{
    private static AndoridSDK self;
    /// <summary>
    /// Made on first use; a scene change or an engine reset destroys it, and the next use makes a new one.
    /// </summary>
    internal static AndoridSDK Self
    {
        get
        {
            if (!self)
                self = new GameObject("AndoridSDK").AddComponent<AndoridSDK>();
            return self;
        }
    }

    /// <summary>
    /// Set by AppFocusListen when the Home key goes down, cleared by it when focus comes back.
    /// </summary>
    internal bool isKeyHomePress;

    private ShopManager.BuyType orderType;
    private string orderGoName;
    private string orderMethod;
    private string shareGoName;
    private string shareMethod;

    /// <summary>
    /// Tells the ad service that the app left through the Home key; the stand-in has no ad service.
    /// </summary>
    internal void OnExitByHome()
    {
    }

    /// <summary>
    /// Tells the ad service that the app came back after a Home-key exit; the stand-in has no ad service.
    /// </summary>
    internal void AppOnFous()
    {
    }

    /// <summary>
    /// Opens an order; it stays pending until the next frame answers it unpaid, unless a test answers first.
    /// </summary>
    internal void OnOrder(int price, ShopManager.BuyType buyType, string callbackGoName, string callbackMethod)
    {
        orderType = buyType;
        orderGoName = callbackGoName;
        orderMethod = callbackMethod;
    }

    void Update()
    {
        if (orderGoName != null)
            Answer(0);
    }

    /// <summary>
    /// Answers the pending order with the result: 0 (unpaid) from the next frame; only a test passes a paid
    /// result (the bundle's diamond count, or above 0 for a map).
    /// </summary>
    internal void Answer(int result)
    {
        string goName = orderGoName;
        orderGoName = null;
        GameObject.Find(goName).SendMessage(orderMethod, orderType + "&" + result);
    }

    /// <summary>
    /// Hands the image to the share service; it calls back only when a test calls AnswerShared.
    /// </summary>
    internal void Share(string imgPath, string callbackGoName, string callbackMethod)
    {
        shareGoName = callbackGoName;
        shareMethod = callbackMethod;
    }

    /// <summary>
    /// For tests only: reports the last share as done.
    /// </summary>
    internal void AnswerShared()
    {
        GameObject.Find(shareGoName).SendMessage(shareMethod, string.Empty);
    }
}
