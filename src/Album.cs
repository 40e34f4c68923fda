using System.Collections.Generic;
using UnityEngine;
using System.IO;
public class Album{
	
	public  List<string> albumsList;

	public Album()
	{
		albumsList = new List<string>();
	}

	public  void AddAlbum(string path)
	{
		albumsList.Add(path);
	}

	public  void RemoveAlbum(int index){
		albumsList.RemoveAt(index);
	}

	public string GetAlbumName(int index)
	{
		string temName = albumsList[index].Substring(albumsList[index].LastIndexOf('/') + 1);
		return temName;
	}
	public string GetAlbumPath(int index){
		string tempPath = "file:///" + albumsList[index];
		
		return tempPath;
	}

	public bool GetAlbumExists(int index)
	{
		FileInfo fs = new FileInfo(albumsList[index]);
		
		return fs.Exists;


	}
}
