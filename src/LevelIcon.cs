/*
 * Keeps a shared table of which scene unlocks at which player level, and drives each level button
 * in the lobby. On Start, each UIALevelIcon compares the saved current level with its own unlock
 * level, registers its scene in LevelUnLockData and sets its caption. A click then loads the
 * scene, or, while locked, opens an ad view or plays a sound.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 档位数据。
/// </summary>
public class LevelUnLockData
{
    /// <summary>
    /// Created on first access. The dictionary is static, so every instance would share the same
    /// table.
    /// </summary>
    private static LevelUnLockData _instance;
    public static LevelUnLockData Instance
    {
        get 
        {
            if (_instance == null)
            {
                _instance = new LevelUnLockData();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 存储场景的解锁等级
    /// </summary>
    private static Dictionary<SceneEnum.SceneIndex, int> sceneUnlockLevel = new Dictionary<SceneEnum.SceneIndex, int>();

    /// <summary>
    /// 添加场景。
    /// </summary>
    /// <param name="sceneIndex"></param>
    /// <param name="unlockLevel"></param>
    public void AddLevel(SceneEnum.SceneIndex sceneIndex, int unlockLevel)
    {
        // The first registration wins: a later call for the same scene keeps the earlier unlock
        // level and does not throw.
        if (sceneUnlockLevel.ContainsKey(sceneIndex))
        {
            return;
        }
        sceneUnlockLevel.Add(sceneIndex, unlockLevel);
    }

    /// <summary>
    /// 场景可获取。把字典的所有的keyvalue循环，找到对应的值。然后返回key，如果不包含对应值，默认返回第一个场景。
    /// </summary>
    public SceneEnum.SceneIndex GetUnlockSceneWithValue(int level)
    {
        // Returns the first scene, in dictionary order, whose unlock level equals level exactly.
        // For example, level 7 with no scene registered at 7 falls through to Level01.
        foreach (KeyValuePair<SceneEnum.SceneIndex, int> pair in sceneUnlockLevel)
        {
            if (pair.Value == level)
            {
                return pair.Key;
            }
        }
        return SceneEnum.SceneIndex.Level01;
    }

}


public class UIALevelIcon : MonoBehaviour
{
    public bool isInGame;
    public SceneEnum.SceneIndex sceneIndex;
    public int unLockLevel;
    private bool isLocked = true;
    public bool IsLocked
    {
        get { return isLocked; }
        set { isLocked = value; }
    }
    private Button btn;
    private Text tip;

    // Use this for initialization
    void Start()
    {
        // tip has to be found before InitIcon runs, because InitIcon writes its text.
        tip = transform.Find("Tip").GetComponent<Text>();
        InitIcon();
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 初始化图标。
    /// </summary>
    void InitIcon()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(LoadALevel);

        // The icon is locked while the saved level is below the threshold: CurLevel 4 with
        // unLockLevel 5 is locked, and CurLevel 5 is not.
        IsLocked = GameData.gameData.CurLevel < unLockLevel;

        if (GameManager.instance.testMode)
        {
            IsLocked = false;
        }
        
        LevelUnLockData.Instance.AddLevel(sceneIndex, unLockLevel);

        if (isInGame)
        {
            tip.text = "LV "+unLockLevel;
        }
        else
        {
            tip.text = "Coming Soon";
        }
    }
    /// <summary>
    /// 一关的按钮点击后加载一关。
    /// </summary>
    public void LoadALevel()
    {
        // A locked in-game scene offers an ad to open it, while any other locked icon only plays a
        // sound.
        if (IsLocked)
        {
            if (isInGame)
            {
                WatchAdOpenLevel.ShowView(sceneIndex);
            }
            else
            {
                Sound.instances.PlayEffect("audio_ui_unequip", 1f);
            }
            return;
        }
        Sound.instances.PlayEffect("Sound_Game_start", 1f);
        GameManager.instance.LoadLevel(sceneIndex);
    }

}
