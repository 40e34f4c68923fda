/*
 * Captures the screen to a PNG and records its path in a PaintAlbum. OnScreenShot starts a
 * coroutine that hides the UI root, waits for rendering to finish, then reads and encodes the
 * frame. It writes the image to a folder chosen per platform, shows the UI again and raises a tip
 * flag that Update clears after two seconds. On Android the save folder comes from ReturePath,
 * which builds it from a supplied path and creates it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
public class AppScreenShot : MonoBehaviour {
	public GameObject uiroot;
	public string probjectName = "PaintAR";
	private GUISkin _gui;
	public static AndroidJavaClass PathJavaClass;
	private string _androidPath;
	private string _fileName;
	private SavedIOSPhotosAlbum _iosAlbum;
	private bool _screenShotDone = false;//截图成功提示
	private float _tipTime;

	private Rect _screenShotButtonRect;
	private Rect _tipRect;
	private string _tipMsg;
	public PaintAlbum album;
	void Start(){
		if(Application.platform == RuntimePlatform.Android){
			PathJavaClass = new AndroidJavaClass("com.t.getsdpath.GetSdPath");
			PathJavaClass.CallStatic("GetDCIMPath",gameObject.name);
		}
		
		if(_iosAlbum == null && gameObject.GetComponent<SavedIOSPhotosAlbum>() == null)
		{
			gameObject.AddComponent<SavedIOSPhotosAlbum>();
			_iosAlbum = gameObject.GetComponent<SavedIOSPhotosAlbum>();
		}
		
		float w = Screen.width * 0.125f;
		// A square one eighth of the screen width on each side, in the bottom-right corner; at 800
		// pixels wide it is 100 by 100 and starts at x 700.
		_screenShotButtonRect = new Rect(Screen.width - w,Screen.height - w,w,w);
		_tipRect = new Rect(Screen.width * 0.25f,Screen.height * 0.5f,Screen.width * 0.5f,Screen.width * 0.5f * 0.25f);
	}


	void Update(){
		if(_screenShotDone){
			_tipTime += Time.deltaTime;
			if(_tipTime >= 2){
				_screenShotDone = false;
			}
		}
	}
	
	public void OnScreenShot(){
		StartCoroutine(ScreenShot());
	}
	
	IEnumerator ScreenShot(){
		if(uiroot != null){
			uiroot.SetActive(false);
		}
		// Waiting for the end of the frame lets the frame render without the hidden UI before
		// ReadPixels copies it.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		_fileName = "/" + GetFileName();
		int width  = Screen.width ;
		int height = Screen.height ;
		Texture2D _screenshot = new Texture2D(width,height,TextureFormat.RGB24,false);
		_screenshot.ReadPixels(new Rect(0,0,width,height),0,0);
		_screenshot.Apply();
		byte[] bytes = _screenshot.EncodeToPNG();
		if(Application.platform == RuntimePlatform.Android)
		{
			_tipMsg = "已保存到: " + _androidPath + _fileName;
			// FileMode.Create replaces an existing file, and names only go down to the second, so
			// two shots taken in the same second share one file.
			FileStream _cache = new FileStream(_androidPath + _fileName,FileMode.Create);
			_cache.Write(bytes,0,bytes.Length);
			_cache.Close();
			PathJavaClass.CallStatic("RefreshAlbum",_androidPath + _fileName);
			album.AddAlbum(_androidPath + _fileName);
			Resources.UnloadUnusedAssets();
			
		
		}
		if(Application.platform == RuntimePlatform.WindowsEditor)
		{
			FileStream _cache = new FileStream("E:/STTT"+_fileName,FileMode.Create);
			_cache.Write(bytes,0,bytes.Length);
			_cache.Close();
			album.AddAlbum("E:/STTT" + _fileName);
			Resources.UnloadUnusedAssets();
		}
		
		_tipTime = 0;
		_screenShotDone = true;
		if(uiroot != null){
			uiroot.SetActive(true);
		}
	}

	private string GetFileName(){
		string tname = probjectName;
		string tstring = System.DateTime.Now.ToString();
		// The current time is formatted with the current culture, split on '/', space and ':', and
		// joined with '_'. A form like M/D/Y H:M:S therefore becomes PaintAR_M_D_Y_H_M_S.png.
		string[] tarray = tstring.Split(new char[]{'/',' ',':'});
		
		for(int i = 0; i < tarray.Length; i++){
			tname += ("_"+tarray[i]);
		}
		
		return tname +".png";
	}
	
	private void ReturePath(string path){
		if(path != string.Empty){
			_androidPath = path + "/" + probjectName;
		}else{
			// An empty path falls back to persistentDataPath, and the folder is created if it is
			// missing.
			_androidPath = Application.persistentDataPath + "/" + probjectName;
		}
		
		DirectoryInfo dir = new DirectoryInfo(_androidPath + "/");
		
		if(!dir.Exists){
			dir.Create();
		}
	}
}
