/*
 * Scans a live camera feed for QR codes and sends each decoded text as a registration key for the
 * selected book, showing the outcome through tip objects. OpenScanQrCode starts the WebCamTexture
 * and arms scanning. Update then runs ScanQRCode every frame while the device has network
 * reachability. A QR hit disarms scanning and calls StartRegistation, whose answer arrives in
 * CallBack or CallBackError. deCodeBookIndex, set through SetScanQrCodeCode, picks the sprite and
 * save slot on success. Both close methods stop the camera and restore the main UI objects.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ZXing;

using IxvaLin.Core.Registration;

using Vuforia;

public class QrcodeScan : MonoBehaviour
{
    public GameObject ArCamera;
    public VuforiaBehaviour vuforia;
    public GameObject UI_Background;
    public GameObject UI_Logo;
    public GameObject UI_Books;
    public GameObject UI_Button;
    public GameObject YanzhenGameObject;
    public GameObject scanPlaneObject;
    public GameObject NetErrotGameObject;
    public GameObject RegisterTipGameObject;
    public GameObject FailureTipGameObject;
    public GameObject FailureTipGameObject2;
    public GameObject SuccessTipGameObject;
    /// <summary>
    /// Both texts receive the same remaining-registrations number in CallBack.
    /// </summary>
    public Text scuccessNum_CN;
    public Text scuccessNum_EN;
    public Image BookNumImage;
    /// <summary>
    /// Indexed by deCodeBookIndex in CallBack, so it needs an entry for every index passed to
    /// SetScanQrCodeCode.
    /// </summary>
    public Sprite[] BookNumSprites;
    public RawImage WebCameraImage;

    //是否进行解码
    private bool decoding;
    //是否一直扫描
    private bool init;
    //设备摄像头纹理
    private WebCamTexture texture2D;
    //摄像头图形数据
    private Color32[] webCameraTextureData;
    /// <summary>
    /// A frame is decoded only while isScanActive is true and isDeCodeing is false; a QR hit flips
    /// both, so each key is sent once per open, and again only after a failed request.
    /// </summary>
    private bool isScanActive = false;
    private bool isDeCodeing = false;
    /// <summary>
    /// Picks the sprite and the slot given to SaveBookRegistations on success; it stays 0 until
    /// SetScanQrCodeCode is called.
    /// </summary>
    private int deCodeBookIndex = 0;
    /// <summary>
    /// Key of the pending request, kept so CallBack can save it together with the book index.
    /// </summary>
    private string deCodeBookKey;
    //条码信息解析器
    private BarcodeReader barcodeReader = new BarcodeReader();
    /// <summary>
    /// Found once in Start; supplies the ISBN for each request and stores successful registrations.
    /// </summary>
    private PaintAppManager manager = null;
    // Use this for initialization
    void Start()
    {
        manager = FindObjectOfType<PaintAppManager>();
    }
    /// <summary>
    /// Creates the camera texture only when none exists, using the first entry of
    /// WebCamTexture.devices and asking for 800x600 at 16 fps; later calls reuse the running
    /// texture.
    /// </summary>
    void InitBackground()
    {
        if (null == texture2D)
        {
            Debug.LogError("texture null");
            string currentDeviceName = WebCamTexture.devices[0].name;
            //创建一个WebCamTexture
            texture2D = new WebCamTexture(currentDeviceName, 800, 600, 16);
            //启用摄像头设备获取动画
            texture2D.Play();
        }
       
        // The RawImage is flipped vertically (y scale -1) on iPhone and the macOS editor and kept
        // upright on Android and the Windows editor; other platforms keep the scale it already
        // had.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
        {
            WebCameraImage.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            WebCameraImage.GetComponent<RectTransform>().localScale = new Vector3(1, -1, 1);
        }
        //将background设置为摄像头捕捉到的内容
        WebCameraImage.texture = texture2D;
    }

    /// <summary>
    /// Remembers the key, shows the registering tip and sends the key with the book ISBN; the
    /// answer comes back through CallBack or CallBackError.
    /// </summary>
    void StartRegistation(string key)
    {
        deCodeBookKey = key;
        RegisterTipGameObject.SetActive(true);
        ClientRegistration.Instance.Register(key, manager.GetBookISBN(), CallBack, CallBackError);
    }

    /// <summary>
    /// Logs the error, hides the registering tip and re-arms scanning, so the next QR hit is sent
    /// again.
    /// </summary>
    public void CallBackError(string error)
    {
        Debug.LogError(error);
        RegisterTipGameObject.SetActive(false);
        isDeCodeing = false;
        isScanActive = true;
    }
    /// <summary>
    /// No branch here resets isScanActive or isDeCodeing, so scanning stays disarmed after any
    /// answer until OpenScanQrCode runs; a state matched by no branch changes nothing.
    /// </summary>
    public void CallBack(RegistrationResult registerResult)
    {
        // New and existing registrations are handled alike: success tip, remaining count, and the
        // key saved for the selected book.
        if (registerResult.State == RegistrationState.NewRegistration)
        {
            BookNumImage.sprite = BookNumSprites[deCodeBookIndex];
            RegisterTipGameObject.SetActive(false);
            SuccessTipGameObject.SetActive(true);
            FailureTipGameObject.SetActive(false);
            FailureTipGameObject2.SetActive(false);
            // The count shown is Total minus Registered, e.g. Total 5 and Registered 2 shows 3.
            scuccessNum_CN.text = (registerResult.Total - registerResult.Registered).ToString();
            scuccessNum_EN.text = (registerResult.Total - registerResult.Registered).ToString();
            manager.SaveBookRegistations(deCodeBookIndex, deCodeBookKey);
            YanzhenGameObject.SetActive(false);
            Debug.LogError("成功" + registerResult.Total + ":" + registerResult.Registered);
        }
        else if (registerResult.State == RegistrationState.ExistingRegistration)
        {
            BookNumImage.sprite = BookNumSprites[deCodeBookIndex];

            RegisterTipGameObject.SetActive(false);
            SuccessTipGameObject.SetActive(true);
            FailureTipGameObject.SetActive(false);
            FailureTipGameObject2.SetActive(false);
            scuccessNum_CN.text = (registerResult.Total - registerResult.Registered).ToString();
            scuccessNum_EN.text = (registerResult.Total - registerResult.Registered).ToString();
            manager.SaveBookRegistations(deCodeBookIndex, deCodeBookKey);
            YanzhenGameObject.SetActive(false);
            Debug.LogError("成功" + registerResult.Total + ":" + registerResult.Registered);
        }
        else if (registerResult.State == RegistrationState.MaxRegistrationsReached)
        {
            // A full key shows the second failure tip, while the three invalid-key states below
            // all show the first.
            RegisterTipGameObject.SetActive(false);
            SuccessTipGameObject.SetActive(false);
            FailureTipGameObject.SetActive(false);
            FailureTipGameObject2.SetActive(true);
            Debug.LogError("序列号已注册满");
        }
        else if (registerResult.State == RegistrationState.InvalidKey)
        {
            RegisterTipGameObject.SetActive(false);
            SuccessTipGameObject.SetActive(false);
            FailureTipGameObject.SetActive(true);
            FailureTipGameObject2.SetActive(false);
            Debug.LogError("无效验证码");
        }
        else if (registerResult.State == RegistrationState.TokenAndKeyDontMatch)
        {
            RegisterTipGameObject.SetActive(false);
            SuccessTipGameObject.SetActive(false);
            FailureTipGameObject.SetActive(true);
            FailureTipGameObject2.SetActive(false);
            Debug.LogError("无效验证码");
        }
        else if (registerResult.State == RegistrationState.CodeInvalid)
        {
            RegisterTipGameObject.SetActive(false);
            SuccessTipGameObject.SetActive(false);
            FailureTipGameObject.SetActive(true);
            FailureTipGameObject2.SetActive(false);
            Debug.LogError("无效验证码");
        }
    }

    public void SetScanQrCodeCode(int index)
    {
        deCodeBookIndex = index;
    }
    /// <summary>
    /// Hides every tip and arms scanning, so ScanQRCode decodes from the next Update; ScanQRCode
    /// also calls this to restart after a non-QR barcode.
    /// </summary>
    public void OpenScanQrCode()
    {
        InitBackground();
        RegisterTipGameObject.SetActive(false);
        SuccessTipGameObject.SetActive(false);
        FailureTipGameObject.SetActive(false);
        FailureTipGameObject2.SetActive(false);
        isDeCodeing = false;
        isScanActive = true;
    }

    /// <summary>
    /// Triggers one autofocus on the Vuforia camera, waits two seconds, then switches to continuous
    /// autofocus.
    /// </summary>
    IEnumerator TriggerAutoFocusAndEnableContinuousFocusIfSet()
    {
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);

        yield return new WaitForSeconds(2);

        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);

    }

    /// <summary>
    /// Stops and drops the camera texture, so the next OpenScanQrCode creates a new one, and brings
    /// back the main UI objects, including YanzhenGameObject.
    /// </summary>
    public void CloseScanQrCode()
    {
        WebCameraImage.texture = null;
        webCameraTextureData = null;
        RegisterTipGameObject.SetActive(false);
        SuccessTipGameObject.SetActive(false);
        FailureTipGameObject.SetActive(false);
        FailureTipGameObject2.SetActive(false);
        isDeCodeing = false;
        isScanActive = false;
        scanPlaneObject.SetActive(false);
        texture2D.Stop();
        texture2D = null;
        UI_Background.SetActive(true);
        UI_Books.SetActive(true);
        UI_Button.SetActive(true);
        UI_Logo.SetActive(true);
        YanzhenGameObject.SetActive(true);
        // Asks Unity to free assets that are no longer referenced once the camera texture and
        // frame buffer are released.
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// Same steps as CloseScanQrCode, except that YanzhenGameObject is left hidden.
    /// </summary>
    public void CloseScanQrCodeBackMain()
    {
        WebCameraImage.texture = null;
        webCameraTextureData = null;
        RegisterTipGameObject.SetActive(false);
        SuccessTipGameObject.SetActive(false);
        FailureTipGameObject.SetActive(false);
        FailureTipGameObject2.SetActive(false);
        isDeCodeing = false;
        isScanActive = false;
        scanPlaneObject.SetActive(false);
        texture2D.Stop();
        texture2D = null;
        UI_Background.SetActive(true);
        UI_Books.SetActive(true);
        UI_Button.SetActive(true);
        UI_Logo.SetActive(true);
        YanzhenGameObject.SetActive(false);
        Resources.UnloadUnusedAssets();
    }
    void ScanQRCode()
    {
        if (null != texture2D)
        {
            // Decodes at most one frame per Update and only while armed; each attempt copies the
            // whole frame with GetPixels32.
            if (isScanActive && !isDeCodeing)
            {
                webCameraTextureData = texture2D.GetPixels32();
                try
                {
                    var data = barcodeReader.Decode(webCameraTextureData, texture2D.width, texture2D.height);
                    if (null != data)
                    {
                        // Any other barcode format is dropped: OpenScanQrCode re-arms scanning at
                        // once, so the next frame is tried.
                        if (data.BarcodeFormat == BarcodeFormat.QR_CODE)
                        {
                            // The flags flip before the request is sent, so later frames are not
                            // decoded while it is pending.
                            isDeCodeing = true;
                            //结束解码后，停止扫描
                            isScanActive = false;

                            //请求解析二维码
                            StartRegistation(data.Text);
                            Debug.LogWarning("扫描到二维码");
                        }
                        else
                        {
                            isDeCodeing = true;
                            //结束解码后，停止扫描
                            isScanActive = false;
                            OpenScanQrCode();
                            Debug.LogWarning("扫描到条形码,重新扫描");
                            Debug.Log(data.Text);
                        }
                    }
                }
                finally
                {
                }
            }
        }
    }
    // Update is called once per frame 
    void Update()
    {
        // While offline the error object is shown and scanning pauses; SetActive is called only
        // when the state changes.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if (!NetErrotGameObject.activeSelf)
            {
                NetErrotGameObject.SetActive(true);
            }
            return;
        }
        else {
            if (NetErrotGameObject.activeSelf)
            {
                NetErrotGameObject.SetActive(false);
            }
            ScanQRCode();
        }
    
    }
}
