/*
 * Bridges the game to Android Java code through a persistent GameObject named sdkManager. A
 * load-time hook creates the singleton and keeps the current activity, whose class's static
 * methods showBannerAd, showInterAd, showNativeAd, showVideoAd, doPay and exitMyGame are then
 * called. The public callback methods take a message string, log it and run the Action stored by
 * the last Video or Pay call. Every Java call sits in a try block that swallows exceptions, and
 * Video and Pay report failure through their own callback when the call throws.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class SDKManager : MonoBehaviour
{
    private static SDKManager instance = null;
    /// <summary>
    /// Activity read from UnityPlayer.currentActivity in InitSDK; CallStatic on it reaches static
    /// methods of the activity's class. It stays null until InitSDK runs.
    /// </summary>
    protected static AndroidJavaObject ao = null;
    private Action VideoSuccessAction, VideoFailourAction;
    private Action PaySuccessAction, PayFailourAction;
    private static readonly object _lock = new object();
    /// <summary>
    /// While false, LateUpdate re-sends the hide request every frame.
    /// </summary>
    bool IsShowBanner = true;
    /// <summary>
    /// Cooldown flag for Native: each accepted call clears it, and CallInter sets it again 40
    /// seconds later.
    /// </summary>
    public bool IsCallInter = true;

    /// <summary>
    /// Lazily finds a GameObject named sdkManager and takes its SDKManager, or creates one with the
    /// component and keeps it across scene loads.
    /// </summary>
    public static SDKManager Instance
    {
        get
        {
            if (instance == null)
            {
                lock (_lock)
                {
                    if (instance == null)
                    {
                        GameObject obj = GameObject.Find("sdkManager");
                        if (obj == null)
                        {
                            obj = new GameObject("sdkManager");
                            instance = obj.AddComponent<SDKManager>();
                            DontDestroyOnLoad(obj);
                        }
                        else
                        {
                            instance = obj.GetComponent<SDKManager>();
                        }
                    }
                }
            }
            return instance;
        }
    }
    /// <summary>
    /// Runs once when the game loads, so the singleton and the activity exist before any gameplay
    /// call.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    private static void InitSDK()
    {
        Debug.Log("初始化SDK成功");
        var instance = Instance;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            ao = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
    public void LateUpdate()
    {
        // On Android, the Escape key asks the Java side to exit through exitMyGame.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            //退出游戏
            try
            {
                ao.CallStatic("exitMyGame");
            }
            catch (Exception) { }
        }
        if (!IsShowBanner)
        {
            Banner(false);
        }
    }
    #region 回调
    /// <summary>
    /// Each callback logs the message and runs the matching stored Action if one was registered.
    /// </summary>
    public void VideoSuccessCallBack(string msg)
    {
        Debug.Log("<color=#ff00ffff>激励视频：" + msg + "</color>");
        if (VideoSuccessAction != null)
        {
            VideoSuccessAction();
        }
    }
    public void VideoFailourCallBack(string msg)
    {
        Debug.Log("<color=#ff00ffff>激励视频：" + msg + "</color>");
        if (VideoFailourAction != null)
        {

            VideoFailourAction();
        }
    }
    public void PaySuccessCallBack(string msg)
    {
        Debug.Log("<color=#ff00ffff>支付：" + msg + "</color>");
        if (PaySuccessAction != null)
        {
            PaySuccessAction();
        }
    }
    public void PayFailourCallBack(string msg)
    {
        Debug.Log("<color=#ff00ffff>支付：" + msg + "</color>");
        if (PayFailourAction != null)
        {
            PayFailourAction();
        }
    }
    public void QuitCallBack(string msg)
    {
        Application.Quit();
    }
    #endregion
    private void CallInter()
    {
        IsCallInter = true;
    }
    public void Banner(bool active)
    {
        IsShowBanner = active;
        try
        {
            ao.CallStatic("showBannerAd", active);
        }
        catch (Exception) { }
    }
    public void Inter()
    {
        try
        {
            ao.CallStatic("showInterAd");
        }
        catch (Exception) { }
    }
    /// <summary>
    /// 1:极速赛车 2:黑洞吞方块 3:疯狂的猪猪人 4:堡垒大作战
    /// </summary>
    /// <param name="index"></param>
    public void Native(int index = SDKIndex.JidousaicheIndex)
    {
        // Example: a call at 0 seconds goes through, calls at 10 or 39 seconds are ignored, and
        // the next call after 40 seconds goes through again.
        if (IsCallInter)
        {
            IsCallInter = false;
            try
            {
                ao.CallStatic("showNativeAd", index);
            }
            catch (Exception) { }
            Invoke("CallInter", 40);
        }
    }
    /// <summary>
    /// Only the latest pair of actions is kept, so a second Video call made before the first is
    /// answered replaces the first caller's actions.
    /// </summary>
    public void Video(Action Success, Action Failour = null)
    {
        VideoSuccessAction = null;
        VideoSuccessAction = Success;
        VideoFailourAction = null;
        VideoFailourAction = Failour;
        try
        {
            ao.CallStatic("showVideoAd");
        }
        catch (Exception)
        {
            // If the Java call throws, the failure action runs immediately with an empty message.
            VideoFailourCallBack(string.Empty);
        }
    }
    /// <summary>
    /// Follows the same pattern as Video for doPay, with its own stored actions.
    /// </summary>
    public void Pay(Action Success, Action Failour = null)
    {
        PaySuccessAction = null;
        PaySuccessAction = Success;
        PayFailourAction = null;
        PayFailourAction = Failour;
        try
        {
            ao.CallStatic("doPay");
        }
        catch (Exception)
        {
            PayFailourCallBack(string.Empty);
        }
    }
}
/// <summary>
/// Integer codes for the index argument of Native; StickmanController passes the third one when the
/// player dies.
/// </summary>
public class SDKIndex
{
    /// <summary>
    /// 极速赛车
    /// </summary>
    public const int JidousaicheIndex = 1;
    /// <summary>
    /// 黑洞吞方块
    /// </summary>
    public const int HeidongtunfnagkuaiIndex = 2;
    /// <summary>
    /// 疯狂的猪猪人
    /// </summary>
    public const int FengkuangzhizhurenIndex = 3;
    /// <summary>
    /// 堡垒大作战
    /// </summary>
    public const int BaoyumidazuozhanIndex = 4;
}
