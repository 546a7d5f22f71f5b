/*
 * Boots the game and routes scene changes. Awake stores the static instance and runs InitGame.
 * That optionally wipes saved data, initializes remote config, starts the grade and bet table
 * loads, touches several manager singletons, then loads scene 0. Every later scene switch also
 * loads scene 0 after setting loadScene, and needLoadLevel for levels. Update counts down and sets
 * Screen.sleepTimeout to 0 once screenSleepTime seconds pass without a TotalGetCredits change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    public static GameManager instance;

    [HideInInspector]
    public SceneEnum.SceneIndex needLoadLevel = SceneEnum.SceneIndex.Level01;
    [HideInInspector]
    public int loadScene = 2;
    public bool isNewGame;
    public bool testMode;

    public float myScreenSleepTime;
    public float screenSleepTime;

    private void Awake() {
        instance = this;
        InitGame();
    }

    private void Start() {
    }

    private void Update() {
        myScreenSleepTime -= Time.deltaTime;
        if (myScreenSleepTime < 0) {
            myScreenSleepTime = screenSleepTime;
            Screen.sleepTimeout = 0;
        }
    }

    private void InitGame() {
        if (isNewGame) {
            PlayerPrefs.DeleteAll();
        }
        //先加载hotfix配置
        UnityRomoteConfig.Instance.Init(() => {

        });


        // These coroutines start but are not awaited: InitOver runs in the same frame, so anything
        // that reads the grade or bet tables must wait for them.
        StartCoroutine(GameData.gameData.LoadLevelInfo());
        StartCoroutine(GameData.gameData.LoadBetInfo());
        AdsManager.Instance.ToString();
        UnityIAPManager.Instance.ToString();
        ShopManager.Instance.ToString();
        ChartMessageData.Instance.ToString();
        InitOver();
    }

    private void InitOver() {
        loadScene = 2;
        SceneManager.LoadScene(0);
    }


    public void LoadLevel(SceneEnum.SceneIndex level) {
        needLoadLevel = level;
        loadScene = 4;
        SceneManager.LoadScene(0);
    }

    public void LoadLobby() {
        loadScene = 2;
        SceneManager.LoadScene(0);
    }

    public void LoadCampus() {
        loadScene = 3;
        SceneManager.LoadScene(0);
    }

    public static IEnumerator LoadImage(SceneEnum.SceneIndex idx, Image image) {
        string path = "Resources/04Img/LevelIcon/" + idx.ToString() + ".png";
        path = GetFilePath(path);
        WWW www = new WWW(path);
        while (!www.isDone) {
            yield return www;
        }
        Texture2D texture = www.texture;
        var sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        image.sprite = sp;
    }

    //配置表路径
    public static string GetFilePath(string fileName) {
        string filePath = string.Empty;
        // Unlike GameData.GetFilePath, this builds on Application.dataPath and adds no extension.
        filePath = Application.dataPath + "/" + fileName;
        return filePath;
    }
}
