/*
 * Checks a version file at startup and routes the result to VersionUpdateUI. Start begins the
 * check. Offline devices, failed downloads and players other than Android, the Windows editor or
 * iOS go straight to OnStartApp. Otherwise VerDataParser parses the downloaded file, and
 * CheckVersion compares it against this build's version and shows an optional or forced update
 * prompt, with Chinese or English text chosen through LanguageManager.
 */
using System.Collections;
using UnityEngine;

public class VersionUpdate : MonoBehaviour {

	private WWW verJson;
	private VerData verData;
	private VersionUpdateUI ui;
	private LanguageManager language;

	public float currentAndroidVersion = 1.0f;
	public float currentIosversion = 1.0f;
	public string versionCheckURL = "file:///d:/versionupdate.json";


	void Awake()
	{
		// Awake caches both of these before Start runs the check, because CheckVersion and the
		// offline path use them.
		language = (LanguageManager)FindObjectOfType(typeof(LanguageManager));
		ui = GetComponent<VersionUpdateUI>();
	}
	void Start ()
	{
		StartCheckVersionUpdate();
	}

	public void StartCheckVersionUpdate(){
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			ui.OnStartApp();
			return;
		}

		StartCoroutine(LoadVersionJson());
	}

	IEnumerator LoadVersionJson(){
		verJson = new WWW(versionCheckURL);
		yield return verJson;
		if(verJson.error == null){
			VerDataParser parser = new VerDataParser();
			verData = parser.ParseVerData(verJson.text);
			if(verData != null){
				CheckVersion(verData);
			}else{
				ui.OnStartApp();
			}
		}else{
			ui.OnStartApp();
		}
		// The WWW is released after the response has been handled, whichever branch ran.
		verJson.Dispose();
	}

	private void CheckVersion(VerData data)
	{
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor){
			// A newer remote version brings up a prompt: a current 1.0 against 1.1 shows it, while
			// a missing version entry leaves data.version at 0, so the app starts.
			if(currentAndroidVersion < data.version){
				string currentver = string.Empty;
				string newver = string.Empty;
				if(language.GetCurrentLanguageIsChina()){
					currentver = "当前版本:" + currentAndroidVersion.ToString();
					newver =   "最新版本:" + data.version.ToString();
				}else{
					currentver = "Current Version:" + currentAndroidVersion.ToString();
					newver =   "New Version:" + data.version.ToString();
				}

				// forceUpdate 0 gives an optional prompt and 1 gives a forced one; any other value
				// calls neither method, so the UI is left unchanged.
				if(data.forceUpdate == 0){
					ui.OnVersionUpdate(currentver,newver,data.versionURL);
				}else if(data.forceUpdate == 1){
					ui.OnVersionForceUpdate(currentver,newver,data.versionURL);
				}
			}else{
				ui.OnStartApp();
			}
		}else if(Application.platform == RuntimePlatform.IPhonePlayer){
			if(currentIosversion < data.version){
				string currentver = string.Empty;
				string newver = string.Empty;
				if(language.GetCurrentLanguageIsChina()){
					currentver = "当前版本:" + currentIosversion.ToString();
					newver =   "最新版本:" + data.version.ToString();
				}else{
					currentver = "Current Version:" + currentIosversion.ToString();
					newver =   "New Version:" + data.version.ToString();
				}
				
				if(data.forceUpdate == 0){
					ui.OnVersionUpdate(currentver,newver,data.versionURL);
				}else if(data.forceUpdate == 1){
					ui.OnVersionForceUpdate(currentver,newver,data.versionURL);
				}
			}else{
				ui.OnStartApp();
			}
		}else{
			ui.OnStartApp();
		}
	}

}
