/*
 * Thumbnail button for one album entry. InitAlbumItem stores the index and the owning PaintAlbum
 * and shows the texture, Start wires up the button click, and a click asks the manager to open the
 * photos at that index.
 */
using UnityEngine;
using UnityEngine.UI;
public class AlbumItem : MonoBehaviour {

	private int albumIndex;
	private string albumPath;
	private PaintAlbum albumManager;
	private bool clickable;
	Color nonecolor = new Color(1f,0,0,0f);
	Color okcolor = Color.white;
	public void InitAlbumItem(PaintAlbum manager ,int i,Texture2D t2d){
		albumIndex = i;
		albumManager = manager;
		// A missing texture makes the image fully transparent, and the item then ignores clicks.
		if(t2d == null){
			GetComponent<RawImage>().color = nonecolor;
			clickable = false;
		}else{
			GetComponent<RawImage>().color = okcolor;
			GetComponent<RawImage>().texture = t2d;
			clickable = true;
		}
	}
	void Start(){
		GetComponent<Button>().onClick.AddListener(()=>{
			OnClick();
		});
	}
	public void OnClick(){
		if(clickable)
			albumManager.OpenPhotos(albumIndex);
	}
}
