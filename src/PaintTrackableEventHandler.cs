/*
 * Relays Vuforia trackable state changes to the PaintImageTarget on the same object, and lets
 * other components switch this target's tracking off and on.
 */
using UnityEngine;

using Vuforia;
public class PaintTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{

    //---------------------------
    //MEMBER
    //---------------------------
    private TrackableBehaviour mTrackableBehaviour;

    private bool mIsTracking = false;
    //---------------------------


    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
        mIsTracking = true;
    }


    public void  OnEnabledTracking(bool e)
    {
        mIsTracking = e;
        // Switching off also disables the TrackableBehaviour, and the flag makes any state changes
        // that still arrive be ignored.
        this.mTrackableBehaviour.enabled = e;
    }


    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        if (mIsTracking)
        {
            // Detected, tracked and extended-tracked count as found; any other status counts as
            // lost.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                GetComponent<PaintImageTarget>().OnTrackingFound();
            }
            else
            {
                GetComponent<PaintImageTarget>().OnTrackingLost();
            }
        }
    }
}
