/*
 * Loading screen that opens the scene named in PlayerPrefs under LoadScene, which PaintAppManager
 * stores before switching here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadScene : MonoBehaviour
{
    public Slider LoadSlider;
    AsyncOperation async;
    private float progress;
    bool isLoading;
    private void Start()
    {

        StartCoroutine(LoadScenes());
    }
    IEnumerator LoadScenes() {

        LoadSlider.value = 1;
        string sceneName=PlayerPrefs.GetString("LoadScene");
        isLoading = true;
        async = SceneManager.LoadSceneAsync(sceneName);
        yield return async;
        Resources.UnloadUnusedAssets();
    }
    private void Update()
    {
        if (isLoading==true)
        {
            // The slider starts full and drains as loading advances: progress 0.4 shows 0.6.
            progress= 1-async.progress;
            LoadSlider.value = 1-async.progress;
        }
    }
}
