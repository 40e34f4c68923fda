/*
 * Switches the UI between two languages and stores the choice in PlayerPrefs under AppLanguage.
 * Index 0 uses the Cn fields and index 1 uses the En fields. Awake reads the stored index (0 if
 * none is stored) and applies it. ChangeLanguage flips the index, applies it again and saves it.
 * SetLanguage is the one place that pushes a language onto the three inspector lists: sprite
 * swaps, text swaps and object pairs.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LanguageManager : MonoBehaviour
{
    /// <summary>
    /// One image whose sprite is replaced with CnSprite or EnSprite; uiobject must be assigned.
    /// </summary>
    [System.Serializable]
    public class LanguageUI
    {
        public Image uiobject;
        public Sprite CnSprite;
        public Sprite EnSprite;
    }
    [System.Serializable]
    public class LanguageUIText
    {
        public Text uiobject;
        public string CnText;
        public string EnText;
    }
    /// <summary>
    /// A pair of objects of which only one is shown: CnObject for index 0, EnObject for index 1.
    /// </summary>
    [System.Serializable]
    public class LanguageUIActive
    {
        public GameObject CnObject;
        public GameObject EnObject;
    }
    public List<LanguageUI> LanguageObjects;
    public List<LanguageUIText> languageTexts;
    public List<LanguageUIActive> LanguageObjectActives;
    /// <summary>
    /// Language index: 0 is the Cn side and 1 the En side. A stored value other than these matches
    /// neither branch in SetLanguage, so nothing on screen changes.
    /// </summary>
    private int language=0;
    private void Awake()
    {
        if(PlayerPrefs.HasKey("AppLanguage")==false)
        {
            language = 0;
        }
        else
        {
            language = PlayerPrefs.GetInt("AppLanguage");
        }
        // Applied at start, also when the sprite list is empty and only texts or objects are set.
        if (LanguageObjects!=null)
        {
            SetLanguage(language);
        }
    }
    /// <summary>
    /// True only for index 0; index 1 and any other stored value give false.
    /// </summary>
    public bool GetCurrentLanguageIsChina()
    {
        if(language==0)
        {
            return true;
        }
        else if(language==1)
        {
            return false;
        }
        return false;
    }
    /// <summary>
    /// Toggles 0 to 1 or 1 to 0 and saves the result, so the choice survives a restart. Any other
    /// value is saved unchanged.
    /// </summary>
    public void ChangeLanguage()
    {
        if(language==0)
        {
            language = 1;
        }
        else if(language==1)
        {
            language = 0;
        }
        if (LanguageObjects != null)
        {
            SetLanguage(language);
        }
        PlayerPrefs.SetInt("AppLanguage", language);
    }
    /// <summary>
    /// Each of the three lists is walked on its own and skipped when null. Every entry needs its
    /// references assigned, because each one is used without a check.
    /// </summary>
    private void SetLanguage(int languageIndex)
    {
        if(languageIndex==0)
        {
            if(LanguageObjects!=null)
            {
                for(int i=0;i<LanguageObjects.Count;i++)
                {
                    LanguageObjects[i].uiobject.sprite = LanguageObjects[i].CnSprite;
                }
            }
            if(languageTexts!=null)
            {
                for (int i=0;i< languageTexts.Count;i++)
                {
                    languageTexts[i].uiobject.text = languageTexts[i].CnText;
                }
            }
            if(LanguageObjectActives!=null)
            {
                for(int i=0;i< LanguageObjectActives.Count;i++)
                {
                    LanguageObjectActives[i].CnObject.SetActive(true);
                    LanguageObjectActives[i].EnObject.SetActive(false);
                }
            }
        }
        else if(languageIndex==1)
        {
            if (LanguageObjects != null)
            {
                for (int i = 0; i < LanguageObjects.Count; i++)
                {
                    LanguageObjects[i].uiobject.sprite = LanguageObjects[i].EnSprite;
                }
            }
            if (languageTexts != null)
            {
                for (int i = 0; i < languageTexts.Count; i++)
                {
                    languageTexts[i].uiobject.text = languageTexts[i].EnText;
                }
            }
            if (LanguageObjectActives != null)
            {
                for (int i = 0; i < LanguageObjectActives.Count; i++)
                {
                    LanguageObjectActives[i].CnObject.SetActive(false);
                    LanguageObjectActives[i].EnObject.SetActive(true);
                }
            }
        }
    }
}
