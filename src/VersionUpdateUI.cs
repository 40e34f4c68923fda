/*
 * Shows the version-check panels. Each On method toggles the check, error and update objects. The
 * update methods also set the two version texts and store the download URL, and OnStartApp hides
 * the whole root.
 */
using UnityEngine;
using UnityEngine.UI;
public class VersionUpdateUI : MonoBehaviour {
	public GameObject uiRoot;
	public GameObject versionCheck;
	public GameObject updateOjbect;
	public GameObject netError;
	public GameObject updateButton;
	public GameObject updateForceButton;
	public GameObject forceUpdateText;
	
	public Text UpdateText;
	public Text UpdateText2;
	private string updateURL;

	public void OnVersionCheck(){
		versionCheck.SetActive(true);
		updateOjbect.SetActive(false);
		netError.SetActive(false);
	}

	public void OnNetError(){
		netError.SetActive(true);
		versionCheck.SetActive(false);
		updateOjbect.SetActive(false);
	}

	public void OnVersionUpdate(string cver,string nver,string url){
		updateURL = url;
		versionCheck.SetActive(false);
		netError.SetActive(false);
		UpdateText.text = cver;
		UpdateText2.text = nver;
		uiRoot.SetActive(true);
		updateOjbect.SetActive(true);
		updateButton.SetActive(true);
		forceUpdateText.SetActive(false);
		updateForceButton.SetActive(false);
	}

	public void OnVersionForceUpdate(string cver, string nver,string url){
		updateURL = url;
		versionCheck.SetActive(false);
		netError.SetActive(false);
		UpdateText.text = cver;
		UpdateText2.text = nver;
		uiRoot.SetActive(true);
		updateOjbect.SetActive(true);
		// The forced variant swaps the normal update button for the forced one and shows the
		// forced-update text.
		updateButton.SetActive(false);
		forceUpdateText.SetActive(true);
		updateForceButton.SetActive(true);
	}

	public void OnLinkSeverError(){
		netError.SetActive(true);
		versionCheck.SetActive(false);
		updateOjbect.SetActive(false);
	}

	public void OnStartApp(){
		uiRoot.SetActive(false);
	}

	public void OnClickUpdateVersion(){
		// No URL is stored until one of the update methods runs, so clicks before then do nothing.
		if(updateURL != null)
		{
			Application.OpenURL(updateURL);
		}
	}

	public void OnClickQuitApplication(){
		Application.Quit();
	}
}
