/*
 * Holds one symbol's settings, all set in the inspector: its type, picture, payout per match
 * count, how likely and how many times it enters the pool, and the columns it stays out of. It has
 * no logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One symbol's odds and pay table, as a child of CardData.
/// </summary>
public class ACardProb : MonoBehaviour
{
    public enum CardType
    {
        Type00,//无
        Type01, Type02, Type03, Type04, Type05, Type06,
        Type07, Type08,
        Normal,
        Wild,
        FreeSpin,
        Bonus,
        Jackpot,
        CreditsPoint,
        ProgressPoint,
    }

    public CardType cardType;
    public Sprite cardSpi;
    public bool isSpecailCard;//特殊牌不参与连线
    public bool isPointWin;//任意位置获胜
    /// <summary>
    /// There are six entries by default, so indices 0 to 5, unless the inspector gives the array
    /// another length.
    /// </summary>
    public float[] cardValues = new float[6];//下标为相同牌的个数
    public float cardChooseProbty = 1;//进入牌池的几率
    public int cardChooseNum = 1;//进入牌池的数量
    public List<ACard.CardGroup> doNotApreanceGroup = new List<ACard.CardGroup>();//不出现的列
}
