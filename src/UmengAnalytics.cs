/*
 * Starts Umeng analytics with the Android or iOS key chosen by platform, then applies the
 * inspector's log setting and loads the scene named main. On other platforms, such as the editor,
 * no start call is made, but those two steps still run.
 */
using UnityEngine;

[AddComponentMenu("友盟接口/统计接口")]
public class UmengAnalytics :
	MonoBehaviour
{
	public bool	setLogEnabled ;
	public string umengAndroidAppKey ;
	public string umengIOSAppKey;
	void Start ()
	{
		if (Application.platform == RuntimePlatform.Android)
			Umeng.Analytics.StartWithAppKeyAndChannelId (umengAndroidAppKey, "App Store");
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
			Umeng.Analytics.StartWithAppKeyAndChannelId (umengIOSAppKey, "App Store");
		
		Umeng.Analytics.SetLogEnabled (setLogEnabled);
        UnityEngine.SceneManagement.SceneManager.LoadScene("main");
    }
}
