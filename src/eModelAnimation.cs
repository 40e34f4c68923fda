/*
 * Plays, pauses, resumes and reverses clips on the Animation component of animationObject, picking
 * each clip by its index in animationClip. Play and PlayBack store the index in currentIndex,
 * which Pause and Continue then act on.
 */
using UnityEngine;

public class eModelAnimation : MonoBehaviour {
    public GameObject animationObject;
    public AnimationClip[] animationClip;
    private int currentIndex;

    public void Play(int index)
    {
        if (animationObject != null && animationClip.Length > index)
        {
            currentIndex = index;
            animationObject.GetComponent<Animation>().Stop();
            // Speed and time are reset here because Pause may have left this clip's speed at 0.
            animationObject.GetComponent<Animation>()[animationClip[index].name].speed = 1f;
            animationObject.GetComponent<Animation>()[animationClip[index].name].time =0;
            animationObject.GetComponent<Animation>().Play(animationClip[index].name);
        }
    }

    public void Pause()
    {
        // Pausing sets the speed to 0 instead of stopping the clip, so it keeps its current time.
        if (animationObject.GetComponent<Animation>().IsPlaying(animationClip[currentIndex].name))
        {
            animationObject.GetComponent<Animation>()[animationClip[currentIndex].name].speed = 0;

        }

    }

    public void Continue()
    {
        if (animationObject.GetComponent<Animation>().IsPlaying(animationClip[currentIndex].name))
        {
            animationObject.GetComponent<Animation>()[animationClip[currentIndex].name].speed = 1; 
        }
    }

    public void PlayBack(int index)
    {
        if (animationObject != null && animationClip.Length > index)
        {
            currentIndex = index;
            // A speed of -1 with time set to the clip length plays the clip from its end back to
            // the start; for example, a 2 s clip runs from 2 down to 0.
            animationObject.GetComponent<Animation>()[animationClip[index].name].speed = -1;
            animationObject.GetComponent<Animation>()[animationClip[index].name].time = animationClip[index].length;
            animationObject.GetComponent<Animation>().Play(animationClip[index].name);
        }

    }
}
