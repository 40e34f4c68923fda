// Stand-ins for the app's native device plug-ins: the iOS photo-library component and the Android
// class com.t.getsdpath.GetSdPath, reached through AndroidJavaClass.
using System;
using System.IO;
using UnityEngine;

public class SavedIOSPhotosAlbum : MonoBehaviour
{
}

namespace com.t.getsdpath
{
	public static class GetSdPath
	{
		/// <summary>Answers by sending "ReturePath" with a DCIM folder to the named GameObject.</summary>
		public static void GetDCIMPath(string objectName)
		{
			string path = Path.Combine(Application.persistentDataPath, "DCIM");
			Directory.CreateDirectory(path);
			Engine.SendMessageTo(objectName, "ReturePath", path);
		}

		public static void RefreshAlbum(string path)
		{
			Console.WriteLine("RefreshAlbum " + path);
		}
	}
}
