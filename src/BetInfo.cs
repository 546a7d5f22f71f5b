using UnityEngine;

[System.Serializable]
public class BetInfo
{
    /// <summary>
    /// Key that GradeInfo's min and max bet codes refer to.
    /// </summary>
    public int betID;//배팅 코드
    public float betValue;//배팅 가격   
    public BetInfo()
    {
    }
}
