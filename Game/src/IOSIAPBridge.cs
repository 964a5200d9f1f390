/*
 * Declares two native functions, statically linked into the app binary, via the "__Internal"
 * import.
 */
using System.Runtime.InteropServices;
public class IOSIAPBridge
{
    [DllImport("__Internal")]
    public static extern void Purchase(string productIdInITunes, string callbackGo, string callbackFun); 

    [DllImport("__Internal")]
    private static extern void Destroy();
}
