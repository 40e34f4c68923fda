/*
 * Turns a click in the editor, or the start of the first touch on a device, into an OnClick call
 * on the eButton whose collider is hit by a ray from the main camera. Start also runs a short
 * focus sequence on the Vuforia camera.
 */
using UnityEngine;
using System.Collections;
using Vuforia;
public class PaintTouch : MonoBehaviour
{


    //---------------------------------
    // PRIVATE MEMBERS
    //---------------------------------

    private Vector3 touchPosition;

    //---------------------------------

    //---------------------------------
    // MONOBEHAVIOUR METHODS
    //---------------------------------
    void Start()
    {
        StartCoroutine(TriggerAutoFocusAndEnableContinuousFocusIfSet());
    }
    void Update()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                touchPosition = Input.mousePosition;
                eButton btn = PickButton(touchPosition);
                if (btn != null)
                {
                    btn.OnClick();
                }
            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                // Only touch 0 is read, and only in its Began phase, so a finger that is held or
                // moved clicks just once.
                Touch t = Input.touches[0];
                if (t.phase == TouchPhase.Began)
                {
                    touchPosition = t.position;
                    eButton btn = PickButton(touchPosition);
                    if (btn != null)
                    {
                        btn.OnClick();
                    }
                }
            }
        }
    }

    //---------------------------------

    //---------------------------------
    // CUSTOM METHODS
    //---------------------------------
    eButton PickButton(Vector3 screenPoint)
    {
        eButton[] allButtons = (eButton[])FindObjectsOfType(typeof(eButton));

        Ray ray = Camera.main.ScreenPointToRay(screenPoint);
        RaycastHit hit = new RaycastHit();

        // Returns the first button in FindObjectsOfType order whose collider the ray hits within
        // 10000 units, which is not necessarily the nearest one. Every eButton needs a Collider.
        foreach (eButton button in allButtons)
        {
            if (button.GetComponent<Collider>().Raycast(ray, out hit, 10000.0f))
            {
                return button;
            }
        }

        return null;
    }


    IEnumerator TriggerAutoFocusAndEnableContinuousFocusIfSet()
    {
        // Triggers a single autofocus, then after two seconds switches to continuous autofocus.
        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
        
        yield return new WaitForSeconds(2.0f);

        CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);

    }

    //---------------------------------
}
