/*
 * Captures the painted page as a flat texture. A hidden camera renders only the camera video
 * background into a render texture. A grid mesh in front of a second orthographic camera samples
 * that texture through UVs equal to the screen positions of a matching grid laid over the image
 * target, so the second camera's output shows the target area laid out flat. While tracking is
 * found, LateUpdate checks each frame that the whole grid lies inside a central screen rectangle
 * and starts the capture coroutine. That coroutine reads the result with GetTexture and hands it
 * to PaintImageTargetManager.ShowImageTarget.
 */
using UnityEngine;
using System.Collections;
using Vuforia;
using System.Collections.Generic;

public class PaintScreenTexture : MonoBehaviour
{
    //---------------------------------
    //  PUBLIC MEMBERS
    //---------------------------------
    public Texture2D FindTexture2D;
    public Texture2D UnFindTexture2D;
    /// <summary>
    /// titleSize is the number of grid cells per side, giving (titleSize+1)^2 vertices, for example
    /// 25 for the default 4. imageTargetSize is the target's extent along the world X and Z axes.
    /// </summary>
    public int titleSize = 4;
    public Vector2 imageTargetSize = new Vector2(320, 320);
    //---------------------------------

    //---------------------------------
    // PRIVATE MEMBERS
    //---------------------------------
    float screenWidth;
    float screenHeight;

    Color _findColor = new Color(1, 1, 0, 0.5f);
    Color _unfindColor = new Color(1, 0, 0, 0.5f);


    Camera _mainCamera;
    Camera _screenCamera;
    Camera _textureCamera;

    GameObject _textureObj;
    Mesh _textureMesh;
    GameObject _targetObj;
    Mesh _targetMesh;

    Vector3[] _textureVer;
    Vector3[] _targetVer;
    Vector3[] _normals;
    Vector2[] _uv;
    int[] _triangles;

    public Material _inMaterial;
    RenderTexture _inTexture;

    public Material _targetMaterial;
    RenderTexture _outTexture;

    Vector3[] _verticesOnScreen;
    Vector2[] _screenTextureUV;

    /// <summary>
    /// matchRect stores the left and bottom edges in x and y and the right and top edges in width
    /// and height; CheckInsideScreen compares against it that way.
    /// </summary>
    Rect matchRect;

    bool isTrackingFound;

    PaintImageTargetManager manager;
    //---------------------------------

    //---------------------------------
    // MONOBEHAVIOR METHODS
    //---------------------------------

    void Awake()
    {
        manager = FindObjectOfType(typeof(PaintImageTargetManager)) as PaintImageTargetManager;

        InitScreenTexture();
    }

    void LateUpdate()
    {

        // The screen camera has to frame the video background exactly as the main camera does, so
        // its projection is copied whenever the main camera's projection changes.
        if (_screenCamera.projectionMatrix != _mainCamera.projectionMatrix)
            _screenCamera.projectionMatrix = _mainCamera.projectionMatrix;


        if (isTrackingFound)
        {
            if (CheckInsideScreen())
            {
                StartCoroutine(GetScreenTexture());
            }
            else
            {
                StopAllCoroutines();
            }
        }
    }

    //---------------------------------

    //---------------------------------
    // MY METHOD
    //---------------------------------
    bool CheckInsideScreen()
    {
        // Projects each grid vertex to screen pixels and also stores it as a 0–1 fraction of the
        // screen; for example, a vertex at (960, 540) on a 1920×1080 screen gets UV (0.5, 0.5).
        // The target plane stays at the origin, so _targetVer is used as world positions.
        for (int i = 0; i < _targetVer.Length; i++)
        {
            _verticesOnScreen[i] = Camera.main.WorldToScreenPoint(_targetVer[i]);
            _screenTextureUV[i] = new Vector2(_verticesOnScreen[i].x / screenWidth, _verticesOnScreen[i].y / screenHeight);
        }


        for (int i = 0; i < _verticesOnScreen.Length; i++)
        {
            Vector3 v = _verticesOnScreen[i];

            // A single vertex outside the rectangle is enough to reject the frame: the target
            // outline switches to the not-found texture, and the warning tip and background are
            // shown.
            if (v.x > matchRect.width || v.x < matchRect.x || v.y > matchRect.height || v.y < matchRect.y)
            {
                _targetMaterial.mainTexture = UnFindTexture2D;
                manager.OnShowScanWaringTip(true);
                manager.OnShowScanDoneTip(false);
                manager.OnShowBackground(true);
                return false;
            }
        }
        manager.OnShowScanWaringTip(false);
        manager.OnShowScanDoneTip(true);
        manager.OnShowBackground(false);
        _targetMaterial.mainTexture = FindTexture2D;
        return true;
    }

    //---------------------------------

    public void OnTrackingFound()
    {
        isTrackingFound = true;
        _targetObj.SetActive(true);
    }

    public void OnTrackingLost()
    {
        isTrackingFound = false;

        _targetObj.SetActive(false);
    }



    //获得纹理
    IEnumerator GetScreenTexture()
    {
        isTrackingFound = false;

        // Continuous autofocus is requested first, falling back to a single triggered focus if the
        // device refuses it; the coroutine then waits one second.
        if (!CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO))
        {
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
        }
        yield return new WaitForSeconds(1);

        // The camera device stays stopped through the UV update and the read, and restarts only
        // after the target plane is hidden. The paired end-of-frame waits let frames render
        // between these steps.
        CameraDevice.Instance.Stop();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < _targetVer.Length; i++)
        {
            _verticesOnScreen[i] = Camera.main.WorldToScreenPoint(_targetVer[i]);
            _screenTextureUV[i] = new Vector2(_verticesOnScreen[i].x / screenWidth, _verticesOnScreen[i].y / screenHeight);
        }
        _textureMesh.uv = _screenTextureUV;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        manager.ShowImageTarget(GetTexture());
        manager.OnShowScanDoneTip(false);



        _targetObj.SetActive(false);
        yield return new WaitForEndOfFrame();
        CameraDevice.Instance.Start();

        Resources.UnloadUnusedAssets();

    }

    public Texture2D GetTexture()
    {
        // Returns null only when the output render texture is missing. Otherwise each call
        // allocates a new RGB24 texture without mipmaps and reads all of _outTexture into it.
        if (_outTexture == null) return null;
        for (int i = 0; i < _targetVer.Length; i++)
        {
            _verticesOnScreen[i] = Camera.main.WorldToScreenPoint(_targetVer[i]);
            _screenTextureUV[i] = new Vector2(_verticesOnScreen[i].x / screenWidth, _verticesOnScreen[i].y / screenHeight);
        }
        _textureMesh.uv = _screenTextureUV;
        int width = _outTexture.width;
        int height = _outTexture.height;

        Texture2D tex = new Texture2D(_outTexture.width, _outTexture.height, TextureFormat.RGB24, false);
        // ReadPixels copies from the active render texture, so _outTexture must be made active
        // before the read.
        RenderTexture.active = _outTexture;//激活渲染贴图      

        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);
        tex.filterMode = FilterMode.Bilinear;
        tex.Apply();
        return tex;
    }



    void SetMatchRect()
    {
        screenWidth = Screen.width;
        screenHeight = Screen.height;

        // The rectangle depends on the height-to-width ratio. At 1024×768 (0.75) it spans x
        // 204.8–818.8 and y 153.6–613.6. At 1920×1080 (0.5625) it is narrower, spanning x
        // 518.4–1401.4 and y 216–864. The int casts drop the fraction of the scaled sizes.
        float hw = screenHeight / screenWidth;
        if (hw >= 0.6f)
        {
            int rectwidth = (int)(screenWidth * 0.6f);
            int rectheight = (int)(screenHeight * 0.6f);
            matchRect = new Rect(screenWidth * 0.2f, screenHeight * 0.2f, rectwidth + screenWidth * 0.2f, rectheight + screenHeight * 0.2f);
        }
        else
        {
            int rectwidth = (int)(screenWidth * 0.46f);
            int rectheight = (int)(screenHeight * 0.6f);
            matchRect = new Rect(screenWidth * 0.27f, screenHeight * 0.2f, rectwidth + screenWidth * 0.27f, rectheight + screenHeight * 0.2f);
        }
    }


    //初始化模型
    void InitScreenTexture()
    {
        SetMatchRect();

        _mainCamera = Camera.main;

        GameObject s = new GameObject("ScreenCamera");
        // The screen camera sits at the local origin of the main camera's parent and copies its
        // clear settings, clip planes, field of view and projection. Its culling mask of layer 9
        // matches the layer given to the BackgroundPlane child, so it renders only the video
        // background into _inTexture.
        s.transform.parent = _mainCamera.transform.parent.transform;
        s.transform.localPosition = Vector3.zero;
        s.transform.localRotation = Quaternion.identity;
        _screenCamera = s.AddComponent<Camera>();
        _screenCamera.clearFlags = _mainCamera.clearFlags;
        _screenCamera.backgroundColor = _mainCamera.backgroundColor;
        _screenCamera.farClipPlane = _mainCamera.farClipPlane;
        _screenCamera.nearClipPlane = _mainCamera.nearClipPlane;
        _screenCamera.fieldOfView = _mainCamera.fieldOfView;
        _screenCamera.projectionMatrix = _mainCamera.projectionMatrix;
        _screenCamera.cullingMask = 1 << 9;
        _mainCamera.transform.Find("BackgroundPlane").gameObject.layer = 9;
        _inTexture = new RenderTexture(Screen.width, Screen.height, 24);
        _targetMaterial.color = _unfindColor;
        _screenCamera.targetTexture = _inTexture;
        _inMaterial.mainTexture = _inTexture;


        // The texture camera draws only layer 8, which holds just the capture plane, placed far
        // from the scene at x = 2000; its output goes to _outTexture.
        GameObject t = new GameObject("TextureCamera");
        _textureCamera = t.AddComponent<Camera>();
        _textureCamera.cullingMask = 1 << 8;
        _textureCamera.orthographic = true;
        _textureCamera.orthographicSize = -1;
        _textureCamera.transform.position = new Vector3(2000, 0, 0);


        int arrayLength = ((titleSize + 1) * (titleSize + 1));
        _textureVer = new Vector3[arrayLength];
        _targetVer = new Vector3[arrayLength];
        _normals = new Vector3[arrayLength];
        _uv = new Vector2[arrayLength];
        _verticesOnScreen = new Vector3[arrayLength];
        _screenTextureUV = new Vector2[arrayLength];

        // Vertex i sits in column i % (titleSize+1) and row i / (titleSize+1). With titleSize 4
        // and a 320 target, i = 7 is column 2, row 1, giving capture position (0, -0.5), target
        // position (0, 0, -80) and base UV (0.5, 0.25).
        for (int i = 0; i < arrayLength; i++)
        {
            int _mx = i % (titleSize + 1);
            int _my = (i - i % (titleSize + 1)) / (titleSize + 1);

            float _x = ((float)_mx / (float)titleSize) * 2 - 1;
            float _y = ((float)_my / (float)titleSize) * 2 - 1;

            float _imageX = ((float)_mx / (float)titleSize) * imageTargetSize.x - imageTargetSize.x * 0.5f;
            float _imageY = ((float)_my / (float)titleSize) * imageTargetSize.y - imageTargetSize.y * 0.5f;


            _normals[i] = Vector3.forward;
            _textureVer[i] = new Vector3(_x, _y, 0);
            _targetVer[i] = new Vector3(_imageX, 0, _imageY);
            float _u = _mx * (1.0f / titleSize);
            float _v = _my * (1.0f / titleSize);
            _uv[i] = new Vector2(_u, _v);
        }

        int _trianglesCount = titleSize * titleSize;
        _triangles = new int[_trianglesCount * 6];

        // Each cell becomes two triangles. i + iy is the index of the cell's lower-left vertex,
        // because each row of vertices has one more entry than a row of cells. For example, with
        // titleSize 4, cell 5 is in row 1 with base 6, giving triangles (6, 11, 12) and (12, 7,
        // 6).
        for (int i = 0; i < _trianglesCount; i++)
        {
            int iy = (i - i % titleSize) / titleSize;

            _triangles[i * 6] = (i * 6) - (i * 5) + iy;
            _triangles[i * 6 + 1] = (i * 6) - (i * 5) + iy + 1 + titleSize;
            _triangles[i * 6 + 2] = (i * 6) - (i * 5) + iy + 2 + titleSize;
            _triangles[i * 6 + 3] = (i * 6) - (i * 5) + iy + 2 + titleSize;
            _triangles[i * 6 + 4] = (i * 6) - (i * 5) + iy + 1;
            _triangles[i * 6 + 5] = (i * 6) - (i * 5) + iy;
        }

        _textureMesh = new Mesh();
        _textureMesh.name = "ScreenTextureMesh";
        _textureMesh.vertices = _textureVer;
        _textureMesh.normals = _normals;
        _textureMesh.uv = _uv;
        _textureMesh.triangles = _triangles;

        // Both meshes share triangles, normals and base UVs and differ only in vertex positions,
        // so vertex i of one matches vertex i of the other.
        _targetMesh = new Mesh();
        _targetMesh.name = "ImageTargetMesh";
        _targetMesh.vertices = _targetVer;
        _targetMesh.normals = _normals;
        _targetMesh.uv = _uv;
        _targetMesh.triangles = _triangles;

        _textureObj = new GameObject("ScreenTexturePlane");
        _targetObj = new GameObject("ImageTexturePlane");
        _textureObj.AddComponent<MeshFilter>();
        _textureObj.AddComponent<MeshRenderer>();
        _targetObj.AddComponent<MeshFilter>();
        _targetObj.AddComponent<MeshRenderer>();

        _textureObj.GetComponent<MeshFilter>().mesh = _textureMesh;
        _textureObj.GetComponent<Renderer>().material = _inMaterial;
        _targetObj.GetComponent<MeshFilter>().mesh = _targetMesh;
        _targetObj.GetComponent<Renderer>().material = _targetMaterial;


        _textureObj.layer = 8;
        _textureObj.transform.parent = _textureCamera.transform;
        _textureObj.transform.localPosition = new Vector3(0, 0, 1);
        // The capture plane sits one unit in front of the texture camera, turned 180° about the
        // view axis and stretched along x by the screen aspect ratio.
        _textureObj.transform.localRotation = Quaternion.AngleAxis(180, Vector3.forward);


        _textureObj.transform.localScale = new Vector3((float)Screen.width / (float)Screen.height, 1, 1);

        _outTexture = new RenderTexture(Screen.width, Screen.height, 24);
        _textureCamera.targetTexture = _outTexture;
        _targetObj.SetActive(false);
    }

}
