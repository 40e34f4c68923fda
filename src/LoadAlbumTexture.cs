using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


/// <summary>
/// Loads one album image, hands it to PaintAlbum under its slot index, then destroys its own
/// GameObject.
/// </summary>
public class LoadAlbumTexture : MonoBehaviour {

    private WWW www;
    private int index;
    PaintAlbum albums;
    public void Load(string path,int i,PaintAlbum album) {
        index = i;
        albums = album;
        StartCoroutine(LoadTexture(path));
    }
    IEnumerator LoadTexture(string albumPath) {
        www = new WWW(albumPath);
        yield return www;

        // On error the slot gets a blank texture, so IsLoadDone can still become true.
        if (www.error == null) {
            Texture2D t2d = www.texture;
            albums.ReturnAlbumTexture(t2d,index);
        } else {
            albums.ReturnAlbumTexture(new Texture2D(8, 8),index);
        }
        www.Dispose();
        Destroy(this.gameObject);
    }
}
