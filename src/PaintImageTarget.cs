/*
 * Drives one image target and the model that appears on it. When its trackable handler reports the
 * target found, it registers itself with PaintImageTargetManager as the current target and, if no
 * model is shown yet, asks the manager to start a screen capture. The manager later calls
 * OnImageTargetShow with the captured texture. That call spawns the prefab under the child named
 * root, paints it and switches off tracking on every other target. Found and lost events also tell
 * the manager to move root between its tracked pose and the on-screen overlay. DestroyTarget
 * clears the model so that the next found event captures again.
 */
using UnityEngine;
using Vuforia;
using UnityEngine.UI;

public class PaintImageTarget : MonoBehaviour
{

    //------------------------------

    // PUBLIC MEMBERS
    //------------------------------
    public GameObject targetPrefabs;

    //------------------------------

    // PRIVATE MEMBERS
    //------------------------------

    private PaintImageTargetManager imageTargetManager;

    private bool isFoundTarget = false;
    private bool isLostTarget = false;

    //----------------------------
    private GameObject targetRoot;
    private GameObject targetObject;

    //------------------------------
    // LIFECYCLE METHODS
    //------------------------------

    void Start()
    {
        // Start caches the shared manager and the child named root; the other methods rely on
        // both, so this object needs a child called root.
        imageTargetManager = FindObjectOfType(typeof(PaintImageTargetManager)) as PaintImageTargetManager;
        targetRoot = transform.Find("root").gameObject;
    }

    
    public void OnImageTargetShow(Texture2D tex)
    {
        
        // The model starts at root's pose and, after parenting, gets unit local scale, so its size
        // follows root's scale.
        targetObject = Instantiate(targetPrefabs, targetRoot.transform.position, targetRoot.transform.rotation) as GameObject;
        targetObject.transform.parent = targetRoot.transform;
        targetObject.transform.localScale = Vector3.one;
       
        targetRoot.GetComponentInChildren<PaintObject>().InitPaintObject(tex);
        targetRoot.GetComponentInChildren<eTargetPlayer>().Play(0);

        PauseOtherTrackables(); ///暂停之前出现的
        isFoundTarget = true;
    }

    public void OnChangeSoundType(bool china)
    {
       
        if (isFoundTarget && targetObject != null)
        {
            targetObject.GetComponent<PaintObject>().SetSoundType(china);
        }
    }

    public void OnChangeOpenSound(bool open)
    {
        if (isFoundTarget && targetObject != null)
        {
            targetObject.GetComponent<PaintObject>().SetOnSound(open);
        }
    }

    public void OnTrackingFound()
    {
        imageTargetManager.OnTrackingFound(this);

        // isFoundTarget stays true until DestroyTarget, so repeated found events while a model is
        // shown only move it and never start a new capture.
        if (!isFoundTarget)
        {
            imageTargetManager.GetPaintScreenTexture();
        }

        imageTargetManager.ShowTargetTo3D(targetRoot);
    }

    public void OnTrackingLost()
    {

        imageTargetManager.ShowTargetTo2D(targetRoot);
    }


    public void DestroyTarget()
    {
        if (isFoundTarget && targetObject != null)
        {
            Destroy(targetObject);
            targetObject = null;
            isFoundTarget = false;
            Resources.UnloadUnusedAssets();
        }
    }








    //---------------------------

    void PauseOtherTrackables()
    {

        PaintTrackableEventHandler[] allHandlers = (PaintTrackableEventHandler[])FindObjectsOfType(typeof(PaintTrackableEventHandler));
        PaintTrackableEventHandler thisHandler = GetComponent<PaintTrackableEventHandler>();
        foreach (PaintTrackableEventHandler t in allHandlers)
        {
            if (t != thisHandler)
            {
                t.OnEnabledTracking(false);
            }
        }
    }
}
