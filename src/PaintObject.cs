/*
 * Holds the paintable parts of a spawned model and its two narration sources. InitPaintObject puts
 * the captured texture on the listed materials, and the two setters store flags that PlaySound
 * reads.
 */
using UnityEngine;
using System.Collections.Generic;
public class PaintObject : MonoBehaviour
{
    public AudioSource _cnSound;
    public AudioSource _enSound;

    [System.Serializable]
    public class PaintMaterial
    {
        public GameObject paintObject;
        public int materialIndex;
    }

    public List<PaintMaterial> paintObjects;

    private bool isCnSound = true;
    private bool isPlaySound = true;

    public void PlaySound()
    {
       
        // Stops both sources before starting the selected one, so only one plays at a time; does
        // nothing while isPlaySound is false.
        if (isPlaySound)
        {
            if (isCnSound)
            {
                if (_cnSound != null)
                {
                    if (_cnSound.isPlaying)
                    {
                        _cnSound.Stop();
                    }
                    if (_enSound.isPlaying)
                    {
                        _enSound.Stop();
                    }
                    _cnSound.Play();
                }
            }
            else
            {
                if (_enSound != null)
                {

                    if (_cnSound.isPlaying)
                    {
                        _cnSound.Stop();
                    }
                    if (_enSound.isPlaying)
                    {
                        _enSound.Stop();
                    }
                    _enSound.Play();
                }
            }
        }
        
    }


    public void SetOnSound(bool onsound)
    {
        isPlaySound = onsound;
    }

    public void SetSoundType(bool iscn)
    {
        isCnSound = iscn;
    }

    public void InitPaintObject(Texture2D tex)
    {
        if (paintObjects != null)
        {
            for(int i = 0;i<paintObjects.Count;i++)
			{
                // Renderer.materials returns this renderer's own material instances, so the
                // texture does not reach other objects that share the material.
                paintObjects[i].paintObject.GetComponent<Renderer>().materials[paintObjects[i].materialIndex].mainTexture = tex;
			}
        }
    }

}
