/*
 * Loads and saves an Album as XML. CreateXml writes each path as a photo element under an Album
 * root, and LoadXml reads the inner text of each child of that root back into a new Album.
 */
using System.Xml;
using System.IO;
using UnityEngine;

public class AlbumXml : MonoBehaviour {

	public AlbumXml()
	{
	}

	public Album LoadXml(string path){
		Album tempAlbum = new Album();

		if(File.Exists(path) == true)
		{
			XmlDocument doc = new XmlDocument();
			// Turning off the resolver stops the load from fetching external resources named in
			// the file.
			doc.XmlResolver = null;
			doc.Load(path);
			
			XmlNodeList nodeList = doc.SelectSingleNode("Album").ChildNodes;
			foreach(XmlElement i in nodeList)
			{
				tempAlbum.AddAlbum(i.InnerText);
			}
		}else{  
			// A missing file gives null rather than an empty Album, so callers must check for it.
			return null;
		}

		return tempAlbum;
	}

	public void CreateXml(string path,Album album)
	{
		if(File.Exists(path))
		{
			File.Delete(path);
		}
		XmlDocument doc = new XmlDocument();
		
		XmlElement root = doc.CreateElement("Album");
		for(int i= 0; i < album.albumsList.Count;i++)
		{
			XmlElement tempPath = doc.CreateElement("photo");
			tempPath.InnerText = album.albumsList[i];
			root.AppendChild(tempPath); 
		}
		doc.AppendChild(root);
		doc.Save(path);
		Debug.Log("createXml OK!");
	}
}
