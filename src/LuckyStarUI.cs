/*
 * Shows the saved lucky point and star totals once at start; later changes are not reflected until
 * the object starts again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckyStarUI : MonoBehaviour
{
    public Text luckyStarNumText;
    public Text luckyPointText;

    void Start()
    {
        luckyPointText.text = LuckyStarData.Instance.LuckyPoint.ToString("n0");
        luckyStarNumText.text = LuckyStarData.Instance.LuckyStarNum.ToString("n0");

    }

    void Update()
    {

    }
}
