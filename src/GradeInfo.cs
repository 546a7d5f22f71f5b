using UnityEngine;

[System.Serializable]
public class GradeInfo
{
    public int level;
    /// <summary>
    /// Min and max are bet codes looked up via BetInfo.betID, not stakes.
    /// </summary>
    public int minBetID; //최소 베팅 코드
    public int maxBetID; //최대 베팅 코드

    public float expBet; //경험치 획득 베팅
    public float levelUpNeedExp; //레벨업에 필요한 경험치

    public GradeInfo()
    {

    }
}
