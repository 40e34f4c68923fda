/*
 * Eases a target root toward one of two goals, one step per frame in Update: the overlay object's
 * world pose after tracking is lost, or the world origin with identity rotation after tracking is
 * found. It snaps to the goal once it is within one unit.
 */
using UnityEngine;

public class PaintImageTargetPositionManager : MonoBehaviour
{

    //---------------------------------
    // PUBLIC MEMBERS
    //---------------------------------
    public GameObject overlayObject;
    public bool usePositionManager = true;
    //---------------------------------

    //---------------------------------
    // PRIVATE MEMBERS
    //---------------------------------
    private GameObject targetObject;

    private bool positionTo2D = false;
    private bool positionTo3D = false;
    private bool isTracking = false;
    //---------------------------------

    public void ShowTargetTo2D(GameObject target)
    {
        targetObject = target;
        // The 2D move only starts if a 3D move happened since the last loss, so a lost event
        // without a prior found leaves the object in place. The two move flags are never both set.
        if (isTracking)
        {
            positionTo2D = true;
        }

        isTracking = false;
        positionTo3D = false;
    }

    public void ShowTargetTo3D(GameObject target)
    {
        targetObject = target;
        positionTo3D = true;
        positionTo2D = false;
        isTracking = true;
    }

    void Update()
    {
        if (targetObject == null)
        {
            positionTo2D = false;
            positionTo3D = false;
            return;
        }

        if (positionTo2D)
        {
            // Each frame covers deltaTime*5 of the remaining gap. At 60 fps that is about 0.083,
            // so roughly 8% per frame, slowing as the object nears the goal; Lerp and Slerp clamp
            // the factor at 1 on very slow frames.
            targetObject.transform.position = Vector3.Lerp(targetObject.transform.position, overlayObject.transform.position, Time.deltaTime * 5);
            targetObject.transform.rotation = Quaternion.Slerp(targetObject.transform.rotation, overlayObject.transform.rotation, Time.deltaTime * 5);

            if (Vector3.Distance(targetObject.transform.position, overlayObject.transform.position) < 1)
            {
                positionTo2D = false;
                targetObject.transform.position = overlayObject.transform.position;
                targetObject.transform.rotation = overlayObject.transform.rotation;
            }
        }

        if (positionTo3D)
        {

            targetObject.transform.position = Vector3.Lerp(targetObject.transform.position, Vector3.zero, Time.deltaTime * 5);
            targetObject.transform.rotation = Quaternion.Slerp(targetObject.transform.rotation, Quaternion.identity, Time.deltaTime * 5);

            if (Vector3.Distance(targetObject.transform.position, Vector3.zero) < 1)
            {
                positionTo3D = false;
                targetObject.transform.position = Vector3.zero;
                targetObject.transform.rotation = Quaternion.identity;
            }
        }
    }
}
