/*
 * Shows a credits value over a card after a delay that grows with the card's column group.
 * SetCreditsPointAnm stores the value and, on its first call, creates the card's special win
 * effect from the given prefab, parented to this card. It then hides the effect and starts the
 * coroutine that reveals it with the value as text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Card05 : MonoBehaviour
{
    ACard myCard;
    public float delayTime;
    public float pointValue;
    // Use this for initialization
    void Start()
    {
        myCard = GetComponent<ACard>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 设置积分值 只是用于显示
    /// </summary>
    /// <param name="anm"></param>
    /// <param name="point"></param>
    public void SetCreditsPointAnm(GameObject anm, float point)
    {
        pointValue = point;

        if (myCard.cardWinAnmSpecail == null)
        {
            myCard.cardWinAnmSpecail = Instantiate(anm);
            myCard.cardWinAnmSpecail.name = gameObject.name + "_SpecailAnm";
            myCard.cardWinAnmSpecail.transform.SetParent(transform);
        }

        myCard.cardWinAnmSpecail.transform.position = transform.position + new Vector3(0, 0, -10);

        myCard.cardWinAnmSpecail.SetActive(false);

        StartCoroutine(PlayCreditsPointAnm());
    }

    IEnumerator PlayCreditsPointAnm()
    {
        // The delay is staggered by group. Example: group 0 waits 0.9 s and group 2 waits 0.9 +
        // 0.35 × 2 = 1.6 s, each plus the extra 0.1 s below.
        yield return new WaitForSeconds(0.9f + 0.35f * myCard.myGroupInt);
        yield return new WaitForSeconds(0.1f);
        myCard.cardWinAnmSpecail.SetActive(true);
        myCard.cardWinAnmSpecail.GetComponentInChildren<UnityEngine.UI.Text>().text = pointValue.ToString("n0");
    }
}
