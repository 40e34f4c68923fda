/*
 * Shows and hides the scan background, tips and close button on request from
 * PaintImageTargetManager and PaintScreenTexture. It also keeps the audio buttons' look in step
 * and reports the sound on/off toggle back to the manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaintUIManager : MonoBehaviour
{
    //---------------------------------
    //PUBLIC MEMBERS
    //---------------------------------

    public bool isTestScene;

    public Sprite sound_cn;
    public Sprite sound_en;

    public GameObject TestGameObject;
    public GameObject ScanBackgournd;
    public GameObject ScanWaringTip;
    public GameObject ScanDoneTip;
    public GameObject CloseImageTargetButton;
    public GameObject changeAudioButton;
    public GameObject openAudioButton;
    //----------------------------------

    //----------------------------------
    //PRIVATE MEMBERS
    //----------------------------------
    private PaintImageTargetManager targetManager;
    private bool audioButtonOpen = true;
    //----------------------------------  

    //----------------------------------  
    //MONOBEHAVIOR METHODS
    //----------------------------------  
    void Start()
    {
        targetManager = FindObjectOfType<PaintImageTargetManager>();
        // TestGameObject is shown only when isTestScene is set.
        if (isTestScene)
        {
            TestGameObject.SetActive(true);
        }
        else
        {
            TestGameObject.SetActive(false);
        }
    }


    //----------------------------------  


    //--------------------------------


    //------------------------------

    public void OnClick_ChangeAudio(bool china)
    {
        if (china)
        {
            // true selects sound_cn and false selects sound_en; the manager passes in its newly
            // toggled flag.
            changeAudioButton.GetComponent<Image>().sprite = sound_cn;
        }
        else
        {
            changeAudioButton.GetComponent<Image>().sprite = sound_en;
        }
    }

    public void OnClick_OpenAudioButton()
    {
        // Each press flips audioButtonOpen, plays the matching animator state, and passes the new
        // value to the manager, which forwards it to the current model.
        if (audioButtonOpen)
        {
            audioButtonOpen = false;
            openAudioButton.GetComponent<Animator>().Play("Audio_Out");
        }
        else
        {
            audioButtonOpen = true;
            openAudioButton.GetComponent<Animator>().Play("Audio_In");
        }
        targetManager.OnChangeIsPlaySound(audioButtonOpen);
    }

    //--------------------------------------

    public void OnClick_ShowBackground(bool var)
    {
        // PaintScreenTexture calls these every frame while a target is tracked, so SetActive is
        // called only when the state actually changes.
        if (ScanBackgournd.activeSelf != var)
        {
            ScanBackgournd.SetActive(var);
        }
    }
    public void OnClick_ShowScanDoneTip(bool var)
    {
        if (ScanDoneTip.activeSelf != var)
        {
            ScanDoneTip.SetActive(var);
        }
    }
    public void OnClick_ShowScanWaringTip(bool var)
    {
        if (ScanWaringTip.activeSelf != var)
        {
            ScanWaringTip.SetActive(var);
        }
    }
    public void OnClick_CloseImageTargetButton(bool var)
    {
        // Unlike the methods above, this one sets the state every time it is called.
        CloseImageTargetButton.SetActive(var);
    }
}
