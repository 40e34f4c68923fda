/*
 * Shows saved photos in a paged grid of six per page, flips pages by swipe on Android and iOS, and
 * opens, closes or deletes a single photo. Photo paths live in an Album object saved as an XML
 * file. Start fixes the file path; LoadAlbum reads the file, drops entries whose files are gone
 * and starts one LoadAlbumTexture per photo. Each loader fills its slot through
 * ReturnAlbumTexture, and once every slot is filled RefreshAlbum lays the current page onto
 * albumItems. albumTexture and album.albumsList share indices, so a removal must hit both.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PaintAlbum : MonoBehaviour {
    public List<AlbumItem> albumItems = new List<AlbumItem>();
    Album album = new Album();
    string _path;
    public GameObject albumPhoto;
    public GameObject deletePhoto;
    int pageNum = 1;
    /// <summary>
    /// Textures by photo index, parallel to album.albumsList; a null slot means its loader has not
    /// reported yet.
    /// </summary>
    List<Texture2D> albumTexture;
    /// <summary>
    /// Zero-based page now shown, kept between 0 and pageNum - 1 by the swipe handler.
    /// </summary>
    int page = 0;
    bool isOpenAlbum = false;
    List<int> pageList = new List<int>();
    int currentIndex = 0;
    /// <summary>
    /// Set while a single photo is shown, so DeletePhotos acts only on a photo the user opened.
    /// </summary>
    bool isDelete = false;
    public bool isAutoOpen=true;

    /// <summary>
    /// A swipe flips one page. It must be a single touch that moved and ended within 0.35 s, travel
    /// mostly sideways, and cover more than 10% of the screen width. After a flip, _canFlip blocks
    /// further flips for one second.
    /// </summary>
    void AlbumHandlerTapInput()
    {

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                _tapLastTime = 0;
                _tapStartPos = GetScreenPos(Input.GetTouch(0).position);
            }
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                _tapMoved = true;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // _tapLastTime counts only while _tapMoved is set, that is, from the first Moved
                // frame onward.
                if (_tapMoved && _tapLastTime < 0.35f)
                {
                    _tapMoved = false;
                    Vector2 tapEndPos = GetScreenPos(Input.GetTouch(0).position);

                    float moveX = Mathf.Abs(tapEndPos.x - _tapStartPos.x);

                    float moveY = Mathf.Abs(tapEndPos.y - _tapStartPos.y);

                    if (moveX > moveY)
                    {
                        if (moveX > 0.1f && _canFlip == true)
                        {
                            // A swipe toward the right goes back one page; a swipe toward the left
                            // goes forward one.
                            if (tapEndPos.x > _tapStartPos.x)
                            {
                                page--;
                                if (page <= 0)
                                {
                                    page = 0;
                                }
                                Debug.LogError("向左滑动 page "+ page);
                                RefreshAlbum();
                            }
                            else
                            {
                                page++;
                                if (page >=pageNum-1)
                                {
                                    page = pageNum - 1;
                                }
                                Debug.LogError("向右滑动 page " + page);
                                RefreshAlbum();
                            }
                            // Set even when the page was already at a bound, so the one-second
                            // wait starts after any accepted swipe.
                            _canFlip = false;
                        }
                    }
                }
            }
        }
    }
    private Vector2 _tapStartPos;
    /// <summary>
    /// Cleared only when a swipe is accepted. After a swipe slower than 0.35 s it stays set, so the
    /// next touch is timed from its Began frame.
    /// </summary>
    private bool _tapMoved;
    private float _tapLastTime;
    private float _flipWaitTime;
    /// <summary>
    /// Starts false, so the first flip is possible only after the album has been open for one
    /// second.
    /// </summary>
    private bool _canFlip;
    private float _screenWidth;
    private float _screenHeight;
    /// <summary>
    /// Turns pixels into fractions of the screen, using the size read in Start. On a
    /// 1080-pixel-wide screen a 150-pixel drag gives 0.139, above the 0.1 threshold.
    /// </summary>
    private Vector2 GetScreenPos(Vector2 pos)
    {
        return new Vector2(pos.x / _screenWidth, pos.y / _screenHeight);
    }


    /// <summary>
    /// Runs only while the album is open. The timers advance before input is read, so a swipe
    /// ending this frame is judged with this frame's time included.
    /// </summary>
    private void Update()
    {
        if (isOpenAlbum)
        {
            if (!_canFlip)
            {
                _flipWaitTime += Time.deltaTime;

                if (_flipWaitTime >= 1)
                {
                    _flipWaitTime = 0;
                    _canFlip = true;
                }
            }

            if (_tapMoved)
            {
                _tapLastTime += Time.deltaTime;
            }

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                AlbumHandlerTapInput();
            }
        }


    }
    /// <summary>
    /// The single-photo view is hidden either way; opening also redraws the grid for the current
    /// page.
    /// </summary>
    public void OpneAlbum(bool open)
    {
        isOpenAlbum = open;
        if (isOpenAlbum == true)
        {
            RefreshAlbum();
            albumPhoto.SetActive(false);
        }
        else
        {
            albumPhoto.SetActive(false);
        }

    }
    /// <summary>
    /// Works only after OpenPhotos. The index check keeps currentIndex from pointing past the end
    /// of the list. The view animates out before the removal redraws the grid.
    /// </summary>
    public void DeletePhotos()
    {
        if (isDelete == true)
        {
            if (currentIndex < album.albumsList.Count)
            {
                isDelete = false;
                deletePhoto.SetActive(false);
                albumPhoto.GetComponent<Animator>().Play("AlbumShow_Out");
                RemoveAlbum(currentIndex);
            }
        }
    }
    /// <summary>
    /// index is a photo index into albumTexture, the same kind of number RefreshAlbum hands to each
    /// album item, not a position on the page.
    /// </summary>
    public void OpenPhotos(int index)
    {
        currentIndex = index;
        if (albumPhoto.activeSelf == false)
        {
            albumPhoto.SetActive(true);
        }
        albumPhoto.GetComponentInChildren<RawImage>().texture = albumTexture[index];
        albumPhoto.GetComponent<Animator>().Play("AlbumShow_In");
        isDelete = true;
        deletePhoto.SetActive(true);
    }
    public void ClosePhotos()
    {
        isDelete = false;
        albumPhoto.GetComponent<Animator>().Play("AlbumShow_Out");
        deletePhoto.SetActive(false);
    }
    /// <summary>
    /// The path is written to the XML file at once; its texture is fetched the next time LoadAlbum
    /// runs.
    /// </summary>
    public void AddAlbum(string path)
    {
        album.AddAlbum(path);
        SaveAlbum();
    }
    /// <summary>
    /// Removes index i from both the path list and the texture list so they stay aligned, then
    /// rewrites the file and redraws.
    /// </summary>
    public void RemoveAlbum(int i)
    {
        album.RemoveAlbum(i);
        albumTexture.RemoveAt(i);
        SaveAlbum();
        // Page count: the pages that the photos fill, one at least. For example, 12 photos give 2
        // pages, 13 give 3 and none gives 1.
        pageNum = (album.albumsList.Count - 1) / 6 + 1;
        Debug.LogError("相册数量:" + album.albumsList.Count+ " | 收藏页面数量:" + pageNum);
        RefreshAlbum();
    }

    /// <summary>
    /// Loaders can finish in any order; the grid is redrawn only by the call that fills the last
    /// empty slot.
    /// </summary>
    public void ReturnAlbumTexture(Texture2D tex, int i)
    {
        albumTexture[i] = tex;

        if (isAutoOpen == true)
        {

            if (IsLoadDone() == true)
            {
                RefreshAlbum();
                Resources.UnloadUnusedAssets();
            }
        }

    }
    /// <summary>
    /// An empty list also counts as done.
    /// </summary>
    public bool IsLoadDone() {

        for (int i = 0; i < albumTexture.Count; i++) {
            if (albumTexture[i] == null) {
                return false;
            }
        }
        return true;
    }
    void RefreshAlbum()
    {
        pageList.Clear();
        for (int i=0;i<album.albumsList.Count;i++)
        {
            // Equals i / 6: photo 13 gives (13 - 1) / 6 = 2, the third page.
            int itemPage = (i - i % 6) / 6;
            if (itemPage == page)
            {
                pageList.Add(i);
            }
        }
        for (int j=0;j<albumItems.Count;j++)
        {
            // Slots past the photos on this page are cleared. With 8 photos, page 1 holds photos 6
            // and 7, and slots 2 to 5 get index 0 and no texture.
            if (j > pageList.Count-1)
            {
                albumItems[j].InitAlbumItem(this, 0, null);
            }
            else
            {
                albumItems[j].InitAlbumItem(this, pageList[j], albumTexture[pageList[j]]);
            }
        }
    }

    /// <summary>
    /// On platforms not listed here _path stays unset.
    /// </summary>
    void SetAlbumPath() {
        
        if (Application.platform == RuntimePlatform.Android)
        {
            _path = Application.persistentDataPath + "/Album_New.xml";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _path = Application.persistentDataPath+ "/Album_New.xml";
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            _path = "E:/STTT/Album_New.xml";
        }
        else if (Application.platform == RuntimePlatform.OSXEditor)
        {
            _path = Application.dataPath + "/Album_New.xml";
        }
    }
    void SaveAlbum()
    {
        CreateXml(_path, album);
    }
    void LoadAlbum()
    {
        FileInfo file = new FileInfo(_path);
        if (file.Exists)
        {
            album = LoadXml(_path);
            List<int> missing = new List<int>();
            for(int j=0;j< album.albumsList.Count;j++)
            {
                if (album.GetAlbumExists(j)==true)
                {
                    continue;
                }
                else
                {
                    missing.Add(j);
                }
            }
            if (missing.Count > 0)
            {
                // Removes from the highest index down so earlier indices stay valid. With missing
                // = [1, 3], removing 1 first would shift photo 3 to index 2.
                for (int j = missing.Count - 1; j >= 0; j--)
                {
                    album.RemoveAlbum(missing[j]);
                }   
                SaveAlbum();
            }
            if (isAutoOpen == true)
            {
                // Each slot starts null, which is what IsLoadDone waits on. With isAutoOpen false
                // no textures are loaded and the album is not opened.
                albumTexture = new List<Texture2D>();
                for (int j = 0; j < album.albumsList.Count; j++)
                {
                    albumTexture.Add(null);
                    GameObject loader = new GameObject("LoadAlbum" + j);
                    loader.AddComponent<LoadAlbumTexture>();
                    loader.GetComponent<LoadAlbumTexture>().Load(album.GetAlbumPath(j), j, this);
                }
                pageNum = (album.albumsList.Count - 1) / 6 + 1;
                OpneAlbum(true);
            }
        }
    }
    void Start()
    {
        _screenWidth = Screen.width;
        _screenHeight = Screen.height;
        SetAlbumPath();
        LoadAlbum();
    }
    /// <summary>
    /// The loading scene then opens whatever name is stored under LoadScene, which this method does
    /// not set.
    /// </summary>
    public void BackBookScene() {
        SceneManager.LoadScene("loading");
    }
    public void OnLoadAlbumScene() {
        SceneManager.LoadScene("album");
    }
    Album LoadXml(string path)
    {
        Album album = new Album();
        if (File.Exists(path))
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external resources the XML refers to are not fetched while
            // parsing.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);
            XmlNodeList xmlNodes = xmlDoc.SelectSingleNode("Album").ChildNodes;
            // Each child of the root element is one photo path, read in file order, which matches
            // the order CreateXml wrote.
            foreach (XmlElement node in xmlNodes)
            {
                album.AddAlbum(node.InnerText);
            }
        }
        else
        {
            return null;
        }
        return album;
    }
    void CreateXml(string path, Album album)
    {
        // The whole file is replaced on each save. Photo elements are written in list order, so
        // indices survive a save and reload.
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        XmlDocument docAll = new XmlDocument();
        XmlElement node = docAll.CreateElement("Album");
        for (int i = 0; i < album.albumsList.Count; i++)
        {
            XmlElement nodes = docAll.CreateElement("photo");
            nodes.InnerText = album.albumsList[i];
            node.AppendChild(nodes);
        }
        docAll.AppendChild(node);
        docAll.Save(path);
        Debug.Log("createXml OK!");
    }

}
