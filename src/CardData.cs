/*
 * Builds a card catalogue from every ACardProb component on this object and its children during
 * Awake, then exposes it through the static instance so the static helpers can reach it. A single
 * pass fills the type-keyed dictionary and the parallel lists, and copies the non-special cards
 * into their own lists for random normal draws. The static helpers depend on Awake having run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardData : MonoBehaviour {
    public static CardData instance;
    public ACardProb.CardType anyPositionWinCardType;//任意位置获胜牌的类型
    public GameObject cardWinAnm;//获得胜利的动画盒子
    public List<ACardProb> allCardProbs = new List<ACardProb>();//所有牌的概率信息
    public List<ACardProb.CardType> allCardType = new List<ACardProb.CardType>();
    public Dictionary<ACardProb.CardType, ACardProb> allCardProbInfo = new Dictionary<ACardProb.CardType, ACardProb>();
    public List<ACardProb.CardType> allNormalCardType = new List<ACardProb.CardType>();//所有普通牌的类型
    public List<ACardProb> allNormalProb = new List<ACardProb>();//所有普通牌的概率信息
    private List<Sprite> allCardSpis = new List<Sprite>();
    public float cardDefMoveSpeed;
    public int combFreeSpinNum = 2;//组合奖励免费的个数
    public int combFreeSpinTimes = 3;//组合奖励免费旋转的次数
    public float normalFreeSpinProbty;
    public float freeSpiningFreeSpinProbty;

    void Awake() {
        instance = this;
        InitCardData();
    }

    void Start() {

    }

    /// <summary>
    /// Clearing every collection first means a second call rebuilds the catalogue instead of
    /// appending to it; Dictionary.Add throws if two children share a cardType.
    /// </summary>
    void InitCardData() {
        allCardProbInfo.Clear();
        allCardProbs.Clear();
        allCardType.Clear();
        allCardSpis.Clear();
        allNormalCardType.Clear();
        allNormalProb.Clear();
        var probs = GetComponentsInChildren<ACardProb>();
        foreach (var item in probs) {
            allCardProbs.Add(item);
            allCardProbInfo.Add(item.cardType, item);
            allCardType.Add(item.cardType);
            allCardSpis.Add(item.cardSpi);
            if (!item.isSpecailCard) {
                allNormalCardType.Add(item.cardType);
                allNormalProb.Add(item);
            }
            // When several cards are flagged, the last one found sets the type.
            if (item.isPointWin) {
                anyPositionWinCardType = item.cardType;
            }
        }
    }

    public Sprite GetRandomCardSpi() {
        // The integer Random.Range excludes its upper bound, so every index is valid; an empty
        // list throws.
        return allCardSpis[Random.Range(0, allCardSpis.Count)];
    }

    /// <summary>
    /// 获得一张普通牌的类型
    /// </summary>
    public static ACardProb.CardType GetNormalTypeRandom() {
        return instance.allNormalCardType[Random.Range(0, instance.allNormalCardType.Count)];
    }

    //获得珠宝的价值
    public static float GetCardValue(ACardProb.CardType type, int num) {
        // Clamps num to the last index: with four values, num 7 reads index 3.
        num = Mathf.Min(num, instance.allCardProbInfo[type].cardValues.Length - 1);
        return instance.allCardProbInfo[type].cardValues[num];
    }
}
