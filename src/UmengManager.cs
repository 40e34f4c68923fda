using UnityEngine;

[AddComponentMenu("友盟接口/友盟管理类")]
public class UmengManager : MonoBehaviour
{
    private bool isPause = true;
    void Start()
    {
        // Kept across scene loads so the pause and quit reports keep firing.
        DontDestroyOnLoad(transform.gameObject);
        Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);
        //友盟平均使用时长统计功能，建议在此方法里调用此功能。
    }

    /// <summary>
    /// The engine tells whether the app goes to the background (true) or comes back (false).
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        isPause = pauseStatus;
        if (isPause)
        {
            Umeng.Analytics.onPause();  //手机退到后台执行此方法。
        }
        else
        {
            Umeng.Analytics.onResume(Umeng.Analytics.AppKey, Umeng.Analytics.ChannelId);///手机退到前台执行此方法。
        }
    }

    void OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();
    }
}
