/*
 * Stores each scene's loot pieces in PlayerPrefs, keeping one accumulated value and one count per
 * scene and loot index, and may award a piece after a won round. After each scene load it hooks
 * PlayRoundWinAnm to the level's round-win state. That handler rolls lootProbty and, on success,
 * adds the current bet and one piece to a random slot.
 */
using UnityEngine;

public class CollectionSys : MonoBehaviour
{
    public static CollectionSys instance;

    public const string lootPointsStr = "CollectionSys_LootPoints";

    public enum LootIndex
    {
        Index0 = 0, Index1 , Index2, Index3, Index4, Index5, Index6, Index7, Index8, Index9
    }
    private int lootPoints;
    public int LootPoints
    {
        get
        {
            return this.lootPoints;
        }
        set
        {
            int oldValue = lootPoints;
            this.lootPoints = value;
            // Each change is saved and broadcast under the same key, together with the old and new
            // totals.
            PlayerPrefs.SetInt(lootPointsStr, this.lootPoints);
            Messenger.Broadcast(lootPointsStr, oldValue, this.lootPoints);
        }
    }

    public float lootProbty;
    void Awake()
    {
        instance = this;
        InitCollectSys();
    }

    void Start()
    {

    }

    void Update()
    {

    }


    private void OnLevelWasLoaded(int level)
    {
        AddListeners();
    }

    public void AddListeners()
    {
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.PlayRoundWinAnm , PlayRoundWinAnm);
    }

    private void InitCollectSys()
    {

    }

    public void SetALootValue(SceneEnum.SceneIndex sceneIndex , LootIndex lootIndex , float lootValue , int lootNum)
    {
        // Keys join a prefix with the enum names of the scene and the loot, and the value and
        // count keys differ only in that prefix.
        PlayerPrefs.SetFloat("LOOT" + sceneIndex.ToString() + lootIndex.ToString(), lootValue);
        PlayerPrefs.SetInt("LOOTNUM" + sceneIndex.ToString() + lootIndex.ToString(), lootNum);
    }

    public float GetALootValue(SceneEnum.SceneIndex sceneIndex , LootIndex lootIndex)
    {
        return PlayerPrefs.GetFloat("LOOT"+ sceneIndex.ToString() + lootIndex.ToString(), 0f);
    }

    public int GetALootNum(SceneEnum.SceneIndex sceneIndex, LootIndex lootIndex)
    {
        return PlayerPrefs.GetInt("LOOTNUM" + sceneIndex.ToString() + lootIndex.ToString(), 0);
    }

    public void CollectALoot(SceneEnum.SceneIndex sceneIndex, LootIndex lootIndex, float lootBet, int lootNum)
    {
        var collectValue = PlayerPrefs.GetFloat("LOOT" + sceneIndex.ToString() + lootIndex.ToString(), 0f);
        var collectNum = GetALootNum(sceneIndex, lootIndex);
        // The value grows by the bet at collection time, so a chip's value is the sum of the bets
        // it was won on.
        collectValue += lootBet;
        collectNum += lootNum;
        PlayerPrefs.SetFloat("LOOT" + sceneIndex.ToString() + lootIndex.ToString(), collectValue);
        PlayerPrefs.SetInt("LOOTNUM" + sceneIndex.ToString() + lootIndex.ToString(), collectNum);

    }

    /// <summary>
    /// 胜利后运行的方法
    /// </summary>
    public void WinALoot(SceneEnum.SceneIndex sceneIndex , float lootProbty , float bet)
    {
        if (Tools.Probty(lootProbty))
        {
            // The integer Random.Range excludes its upper bound, so the slot is picked from Index1
            // to Index9.
            CollectALoot(sceneIndex, (LootIndex)UnityEngine.Random.Range(1, 10), bet, 1);
        }
    }


    public void PlayRoundWinAnm()
    {
        WinALoot(LevelCTL.instance.sceneIndex, lootProbty, GameData.gameData.CurBet);
    }

    public void CollectLootReward(SceneEnum.SceneIndex sceneIndex)
    {

    }
}
