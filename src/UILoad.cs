/*
 * Loading-screen component: on Start it clears Messenger listeners, then loads the scene
 * GameManager asks for, or scene index 1 when no GameManager exists. Update mirrors the load
 * progress in the bar and percentage text until the bar reads full.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class UILoad : MonoBehaviour
{
    public static UILoad instance;


    public Image progressBar;
    public Text progressText;

    bool isAsyn;
    AsyncOperation myAsyncOperation;

    void Start()
    {
        // Listeners from the previous scene are cleared before the next scene loads.
        Messenger.Cleanup();
        StartEnd();
    }

    void StartEnd()
    {
        if(GameManager.instance==null)
        {
            // The fallback path sets isAsyn to false, so the bar shows no progress.
            SceneManager.LoadSceneAsync(1);
            return;
        }
        LoadAlevel (GameManager.instance.loadScene);
    }

    void Update()
    {
        if (isAsyn) {
            progressBar.fillAmount = myAsyncOperation.progress;
            // Progress runs from 0 to 1, so 0.45 shows as 45%.
            progressText.text = (myAsyncOperation.progress*100).ToString("n0") + "%";
        }
        // Once the bar reaches exactly 1, Update stops refreshing it.
        if(isAsyn&&progressBar.fillAmount==1)
        {
            isAsyn = false;
        }
    }

    void LoadAlevel(int level){
        AsyncOperation async = SceneManager.LoadSceneAsync(level);
        isAsyn = true;
        myAsyncOperation = async;
    }
}
