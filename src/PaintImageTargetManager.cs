/*
 * Coordinates the painting scan. It remembers which image target was found last, forwards found
 * and lost moves to PaintImageTargetPositionManager, starts and stops the capture in
 * PaintScreenTexture, and passes UI requests to PaintUIManager. PaintScreenTexture calls
 * ShowImageTarget with the captured texture, which builds the model on the current target and then
 * applies the stored audio flags. CloseImageTarget and opening the album list remove that model
 * and switch tracking for all target handlers back on or off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vuforia;
using UnityEngine.SceneManagement;

public class PaintImageTargetManager : MonoBehaviour
{
    //---------------------------------
    // MY MEMBERS
    //---------------------------------

    private PaintImageTargetPositionManager positionManager;
    private PaintScreenTexture paintScreenTexture;
    private PaintImageTarget currentImageTarget;
    private PaintUIManager paintUiManager;

    private bool vuforiaIsEnabled = false;

    private bool audioIsChina = true;
    private bool audioIsPlay = true;

    //---------------------------------

    //---------------------------------
    // MONOBEHAVIOR METHODS
    //---------------------------------

    void Awake()
    {
        Resources.UnloadUnusedAssets();
        positionManager = GetComponent<PaintImageTargetPositionManager>();

        paintScreenTexture = FindObjectOfType(typeof(PaintScreenTexture)) as PaintScreenTexture;
        paintUiManager = FindObjectOfType(typeof(PaintUIManager)) as PaintUIManager;

    }

    void Update()
    {

        // The check runs once, because the flag is set on both branches; the camera device is
        // restarted only when Vuforia reports that it is not enabled.
        if (!vuforiaIsEnabled)
        {

            if (VuforiaRuntimeUtilities.IsVuforiaEnabled() == false)
            {
                CameraDevice.Instance.Deinit();
                CameraDevice.Instance.Init(CameraDevice.CameraDirection.CAMERA_DEFAULT);
                CameraDevice.Instance.Start();
                vuforiaIsEnabled = true;
            }
            else
            {
                vuforiaIsEnabled = true;
            }
        }
    }

    void Start()
    {

    }


    public void OnGoURL()
    {
        Application.OpenURL("http://www.paintguide.example/content/paintar/html/example.pdf");
    }


    public void OnBackMain()
    {

        StartCoroutine(StopAllLevel());
    }

    public IEnumerator StopAllLevel()
    {
        CloseImageTarget();
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("main");
    }

    /// <summary>
    /// The audio flags are kept here so that a model built later by ShowImageTarget starts with the
    /// same settings. Each change is also forwarded to the current target, which ignores it while
    /// no model is shown.
    /// </summary>
    public void OnChangeIsPlaySound(bool play)
    {
        audioIsPlay = play;
        if (currentImageTarget != null)
        {
            currentImageTarget.OnChangeOpenSound(audioIsPlay);
        }
    }

    public void OnChangeSound()
    {
        audioIsChina = !audioIsChina;
        paintUiManager.OnClick_ChangeAudio(audioIsChina);
        if (currentImageTarget != null)
        {
            currentImageTarget.OnChangeSoundType(audioIsChina);
        }
    }


    public void OnOpenAlbumList(bool open)
    {

        // Opening the album with a target active removes its model the same way CloseImageTarget
        // does. In either case tracking on all handlers is switched off while the album is open
        // and back on when it closes.
        if (open && currentImageTarget != null)
        {
            paintScreenTexture.OnTrackingLost();
            paintUiManager.OnClick_CloseImageTargetButton(false);
            OnShowBackground(true);
            currentImageTarget.DestroyTarget();
            currentImageTarget = null;
        }
        OnTargetTrackable(!open);
    }

    public void OnShowBackground(bool var)
    {
        paintUiManager.OnClick_ShowBackground(var);
    }

    public void OnShowScanWaringTip(bool var)
    {
        paintUiManager.OnClick_ShowScanWaringTip(var);
    }

    public void OnShowScanDoneTip(bool var)
    {
        paintUiManager.OnClick_ShowScanDoneTip(var);
    }



    //-------------------------

    public void OnTrackingFound(PaintImageTarget target)
    {
        // The last target whose handler reports found becomes current; a lost event does not clear
        // it, only CloseImageTarget and OnOpenAlbumList do.
        currentImageTarget = target;
    }



    public void ShowImageTarget(Texture2D tex)
    {
        if (currentImageTarget != null)
        {
            // OnImageTargetShow has to run first, because the sound setters only reach the model
            // once it exists and isFoundTarget is true.
            currentImageTarget.OnImageTargetShow(tex);
            currentImageTarget.OnChangeSoundType(audioIsChina);
            currentImageTarget.OnChangeOpenSound(audioIsPlay);
            paintUiManager.OnClick_CloseImageTargetButton(true);
        }
    }

    public void GetPaintScreenTexture()
    {
        paintScreenTexture.OnTrackingFound();
    }



    public void CloseImageTarget()
    {
        if (currentImageTarget != null)
        {
            paintUiManager.OnClick_CloseImageTargetButton(false);
            OnShowBackground(true);
            currentImageTarget.DestroyTarget();
            currentImageTarget = null;
            paintScreenTexture.OnTrackingLost();
            // Re-enables every handler, undoing the PauseOtherTrackables call made when the model
            // was shown.
            OnTargetTrackable(true);
            Debug.LogError("All Tracking!!!");

        }
    }



    public void ShowTargetTo2D(GameObject target)
    {
        // Losing the target stops the capture check and hides both scan tips before the model
        // glides to the overlay.
        paintScreenTexture.OnTrackingLost();
        OnShowScanDoneTip(false);
        OnShowScanWaringTip(false);
        positionManager.ShowTargetTo2D(target);
    }

    public void ShowTargetTo3D(GameObject target)
    {
        positionManager.ShowTargetTo3D(target);
    }




    IEnumerator StartTargetTracking()
    {
        yield return new WaitForSeconds(2);
        OnTargetTrackable(true);

        Debug.LogError("Start AR");
    }

    void OnTargetTrackable(bool tracking)
    {
        PaintTrackableEventHandler[] allHandlers = (PaintTrackableEventHandler[])FindObjectsOfType(typeof(PaintTrackableEventHandler));
        foreach (PaintTrackableEventHandler t in allHandlers)
        {
            t.OnEnabledTracking(tracking);
        }
    }
}
