/*
 * Keeps an in-memory list of photo file paths and answers name, URL and existence queries by list
 * index.
 */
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
		// Takes the text after the last '/': "a/b.png" gives "b.png", and a path with no '/' comes
		// back whole.
		return albumsList[index].Substring(albumsList[index].LastIndexOf('/') + 1);
	}
	public string GetAlbumPath(int index){
		return "file:///" + albumsList[index];
	}

	public bool GetAlbumExists(int index)
	{
		return new FileInfo(albumsList[index]).Exists;


	}
}
