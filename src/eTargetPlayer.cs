/*
 * Plays timed sequences of actions set up in the inspector. Play turns one ActionList's absolute
 * action times into a list of waits. The PlayTarget coroutine waits each one, then applies that
 * action: toggling renderers and colliders, activating objects, instantiating prefabs or sending
 * messages to scripts. After the tail wait up to the list's length, playMode decides whether the
 * sequence repeats, jumps to another list or ends. The Add and Remove methods edit the lists by
 * index and ignore indices past the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class eTargetPlayer : MonoBehaviour
{
    public List<ACTIONDATA.ActionList> actionList=new List<ACTIONDATA.ActionList>();
    /// <summary>
    /// Waits between steps: one per action, plus a final entry for the time from the last action to
    /// the sequence length.
    /// </summary>
    public List<float> currentActionTime=new List<float>();
    public int currentActionIndex;
    void Start()
    {
        // The object and its children start with renderers and colliders off until an action turns
        // them on.
        RendererObject(gameObject, false);
    }
    public void Play(int index) {
        // Any running sequence is stopped first, so only one plays at a time. An out-of-range
        // index or an empty action list then leaves nothing playing.
        StopAllCoroutines();
        currentActionIndex = index;
        if (currentActionIndex < actionList.Count&&actionList[currentActionIndex].action.Count>0) {
            currentActionTime.Clear();
            currentActionTime.Add(actionList[currentActionIndex].action[0].time);
            for (int i=1;i<actionList[currentActionIndex].action.Count;i++) {
                // Absolute times become gaps: times 1, 3 and 4 with length 6 give waits 1, 2, 1
                // and 2. The subtraction assumes times in ascending order.
                float t = actionList[currentActionIndex].action[i].time- actionList[currentActionIndex].action[i-1].time;
                currentActionTime.Add(t);
            }
            currentActionTime.Add(actionList[currentActionIndex].length- actionList[currentActionIndex].action[actionList[currentActionIndex].action.Count-1].time);
            StartCoroutine(PlayTarget());
        }
    }
    /// <summary>
    /// Also hides the player's own renderers and colliders, as at Start.
    /// </summary>
    public void Stop() {
        StopAllCoroutines();
        RendererObject(gameObject, false);
    }
    IEnumerator PlayTarget() {
        // Runs once per action: currentActionTime has one more entry than there are actions, and
        // that last entry is used after the loop.
        for (int i=0;i< currentActionTime.Count-1;i++) {
            yield return new WaitForSeconds(currentActionTime[i]);

            // Each entry acts on its objects field; Renderer_ON and Renderer_OFF go through
            // RendererObject and so also switch colliders.
            if (actionList[currentActionIndex].action[i].objectEnabled.Count>0){
                for (int j=0;j< actionList[currentActionIndex].action[i].objectEnabled.Count;j++) {

                    if(actionList[currentActionIndex].action[i].objectEnabled[j].enabledMode== ACTIONDATA.EnabledMod.Renderer_ON) {
                        RendererObject(actionList[currentActionIndex].action[i].objectEnabled[j].objects,true);
                    }
                    else if (actionList[currentActionIndex].action[i].objectEnabled[j].enabledMode == ACTIONDATA.EnabledMod.Renderer_OFF) {
                        RendererObject(actionList[currentActionIndex].action[i].objectEnabled[j].objects, false);
                    }
                    else  if (actionList[currentActionIndex].action[i].objectEnabled[j].enabledMode == ACTIONDATA.EnabledMod.Enabled_ON) {
                        actionList[currentActionIndex].action[i].objectEnabled[j].objects.SetActive(true);
                    }
                    else if (actionList[currentActionIndex].action[i].objectEnabled[j].enabledMode == ACTIONDATA.EnabledMod.Enabled_OFF) {
                        actionList[currentActionIndex].action[i].objectEnabled[j].objects.SetActive(false);
                    }
                    else if (actionList[currentActionIndex].action[i].objectEnabled[j].enabledMode == ACTIONDATA.EnabledMod.Instantiate) {
                        // With no enabledPos, the copy appears at this player's own position and
                        // rotation.
                        if (actionList[currentActionIndex].action[i].objectEnabled[j].enabledPos!=null) {
                            Instantiate(actionList[currentActionIndex].action[i].objectEnabled[j].objects, actionList[currentActionIndex].action[i].objectEnabled[j].enabledPos.position, actionList[currentActionIndex].action[i].objectEnabled[j].enabledPos.rotation);
                        }
                        else {
                            Instantiate(actionList[currentActionIndex].action[i].objectEnabled[j].objects, gameObject.transform.position, gameObject.transform.rotation);
                        }
                        
                    }
                }        
            }

            // Same dispatch as eButton.OnClick, run after this step's object changes.
            if(actionList[currentActionIndex].action[i].monoScript.Count>0) {
                for (int j = 0; j < actionList[currentActionIndex].action[i].monoScript.Count; j++) {
                    if (actionList[currentActionIndex].action[i].monoScript[j].gameobject != null && actionList[currentActionIndex].action[i].monoScript[j].monos.Length > 0) {
                        MonoBehaviour mbs = actionList[currentActionIndex].action[i].monoScript[j].monos[actionList[currentActionIndex].action[i].monoScript[j].monoSelect];
                        if (actionList[currentActionIndex].action[i].monoScript[j].method.Length > 0 && actionList[currentActionIndex].action[i].monoScript[j].method.Length > actionList[currentActionIndex].action[i].monoScript[j].methodSelect) {
                            if (actionList[currentActionIndex].action[i].monoScript[j].monoMod == ACTIONDATA.MonoMsgMod.No_Parameters) {
                                mbs.SendMessage(actionList[currentActionIndex].action[i].monoScript[j].method[actionList[currentActionIndex].action[i].monoScript[j].methodSelect]);
                            }
                            else if ( actionList[currentActionIndex].action[i].monoScript[j].monoMod == ACTIONDATA.MonoMsgMod.Boolean) {
                                mbs.SendMessage(actionList[currentActionIndex].action[i].monoScript[j].method[actionList[currentActionIndex].action[i].monoScript[j].methodSelect], actionList[currentActionIndex].action[i].monoScript[j].boolParameters);
                            }
                            else if (actionList[currentActionIndex].action[i].monoScript[j].monoMod == ACTIONDATA.MonoMsgMod.Integer) {
                                mbs.SendMessage(actionList[currentActionIndex].action[i].monoScript[j].method[actionList[currentActionIndex].action[i].monoScript[j].methodSelect], actionList[currentActionIndex].action[i].monoScript[j].intParameters);
                            }
                        }
                    }
                }
            }
        }
        yield return new WaitForSeconds(currentActionTime[currentActionTime.Count - 1]);
        // Loop restarts this same sequence with the waits already computed. Custom goes through
        // Play, which rebuilds the waits for loopIndex. Any other mode ends after the tail wait.
        if (actionList[currentActionIndex].playMode == ACTIONDATA.PlayMode.Loop) {
            StartCoroutine(PlayTarget());
        }
        else if (actionList[currentActionIndex].playMode == ACTIONDATA.PlayMode.Custom) {
            Play(actionList[currentActionIndex].loopIndex);
        }

    }
    /// <summary>
    /// Includes inactive children, so objects under a disabled parent are also set and show the new
    /// state once activated.
    /// </summary>
    private void RendererObject(GameObject r,bool e) {
        Renderer[] allRenders=r.GetComponentsInChildren<Renderer>(true);
        Collider[] allColliders = r.GetComponentsInChildren<Collider>(true);
        foreach (Renderer r1 in allRenders) {
            r1.enabled=e;
        }
        foreach (Collider r2 in allColliders) {
            r2.enabled = e;
        }
    }
    /// <summary>
    /// index picks the ActionList, i the action in it and b the entry; values past the end are
    /// ignored.
    /// </summary>
    public void RemoveMonoScript(int index,int i,int b) {
        if (index < actionList.Count&&actionList[index].action.Count>i&&actionList[index].action[i].monoScript.Count > b) {
            actionList[index].action[i].monoScript.RemoveAt(b);
        }
    }
    public void AddMonoScript(int index, int i) {
        if (index < actionList.Count&& actionList[index].action.Count >i) {
            actionList[index].action[i].monoScript.Add(new ACTIONDATA.MonoScript());
        }
    }

    public void RemoveObjectEnabled(int index, int i, int b) {
        if (index < actionList.Count && actionList[index].action.Count > i && actionList[index].action[i].objectEnabled.Count > b) {
            actionList[index].action[i].objectEnabled.RemoveAt(b);
        }
    }
    public void AddObjectEnabled(int index, int i) {
        if (index < actionList.Count && actionList[index].action.Count > i) {
            actionList[index].action[i].objectEnabled.Add(new ACTIONDATA.ObjectEnabled());
        }
    }
    /// <summary>
    /// Appends a step to the end of list index; Play relies on the steps being ordered by time.
    /// </summary>
    public void AddTime(int index) {
        if(index < actionList.Count) {
            actionList[index].action.Add(new ACTIONDATA.Action());
        }
    }
    public void RemoveTime(int index,int i) {
        if (index < actionList.Count && actionList[index].action.Count > i) {
            actionList[index].action.RemoveAt(i);
        }
    }
    public void AddAction() {
        actionList.Add(new ACTIONDATA.ActionList());
    }
    public void RemoveAction(int index) {
        if (index < actionList.Count) {
            actionList.RemoveAt(index);
        }
    }
}
