/*
 * Describes one pay line: lineOrder gives a row for each group position, and after a win is found
 * lineType, lineWinNum and the value fields record what matched and what the line pays.
 */
using UnityEngine;

public class OneLine
{
    public ACardProb.CardType lineType;
    public int lineWinNum;
    public float lineBaseValue;
    public float lineValueBet = 1;
    public float lineTotalValue;
    /// <summary>
    /// Fixed eight slots; win checks read from index 1 upward, so index 0 is not read by them.
    /// </summary>
    public int[] lineOrder = new int[8];

    public bool isWinLine;

    public OneLine()
    {
    }
    /// <summary>
    /// An orders array longer than eight throws; a shorter one leaves the remaining slots at 0.
    /// </summary>
    public OneLine(int[] orders)
    {
        for (int i = 0; i < orders.Length; i++)
        {
            lineOrder[i] = orders[i];
        }
    }


    public float GetLineTotalValue()
    {
        // Base value times the per-line multiplier, for example 5 × 1 = 5; the result is also
        // cached in lineTotalValue.
        lineTotalValue = lineBaseValue * lineValueBet;
        return lineTotalValue;
    }

    public bool IsContainType(ACardProb.CardType type)
    {
        bool isContain = false;

        return isContain;
    }

    //检查一根线上是否包含特定type的card,但前提是这根线有计算到WinNum
    public bool IsContainTypeInWinLine(ACardProb.CardType type)
    {
        bool isContain = false;
        // Only the first lineWinNum groups are checked, numbered from 1 as in CheckWinningLines,
        // so the match is limited to cards that counted toward the win.
        for(int i = 1;i<=lineWinNum;i++)
        {
            if (Cards.GetCardType(i,lineOrder[i]) == type)
                return true;
        }
        return isContain;
    }
}
