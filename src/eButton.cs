/*
 * On click, opens webUrl when one is set. It then runs each configured message entry by sending
 * its selected method name through SendMessage, with no argument, a bool or an int.
 */
using UnityEngine;
using System.Collections.Generic;

public class eButton : MonoBehaviour
{
    public string webUrl;
    public List<ACTIONDATA.MonoScript> monoScript=new List<ACTIONDATA.MonoScript>();
    public void OnClick()
    {
        if(webUrl!=string.Empty&&webUrl.Length>0)
        {
            Debug.Log("Open URL :"+webUrl);
            Application.OpenURL(webUrl);
        }
        if(monoScript.Count>0)
        {
            for(int i=0;i<monoScript.Count;i++)
            {
                if(monoScript[i].gameobject!=null&&monoScript[i].monos.Length>0)
                {
                    // SendMessage on a component reaches every MonoBehaviour on that component's
                    // GameObject, so monoSelect picks the target object rather than one script
                    // alone.
                    MonoBehaviour mbs=monoScript[i].monos[monoScript[i].monoSelect];
                    // The length check keeps methodSelect, when not negative, inside the method
                    // array.
                    if (monoScript[i].method.Length > 0&&monoScript[i].method.Length> monoScript[i].methodSelect)
                    {
                        // A mode other than the three listed sends nothing.
                        if(monoScript[i].monoMod==ACTIONDATA.MonoMsgMod.No_Parameters)
                        {
                            mbs.SendMessage(monoScript[i].method[monoScript[i].methodSelect]);
                        }
                        else if(monoScript[i].monoMod==ACTIONDATA.MonoMsgMod.Boolean)
                        {
                            mbs.SendMessage(monoScript[i].method[monoScript[i].methodSelect], monoScript[i].boolParameters);
                        }
                        else if (monoScript[i].monoMod == ACTIONDATA.MonoMsgMod.Integer)
                        {
                            mbs.SendMessage(monoScript[i].method[monoScript[i].methodSelect], monoScript[i].intParameters);
                        }
                    }
                }
            }
        }
    }
    public void AddMono() {
        monoScript.Add(new ACTIONDATA.MonoScript());
    }
    public void RemoveMono(int index) {
        // Indices at or past the end of the list are ignored.
        if(monoScript.Count> index) {
            monoScript.RemoveAt(index);
        }
    }
}
