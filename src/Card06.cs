/*
 * Moves a card down its column after winning cards are cleared. SetCardFall works out the target
 * row and fall distance from the column's win flags. SetNewCard commits that row and start
 * position, and CardFall tweens the card there, so SetCardFall must run before the other two.
 */
using DG.Tweening;
using UnityEngine;

public class Card06 : MonoBehaviour
{
    public int targetDis;
    public int cardFallDis;

    ACard card;

    public AudioClip clip;
    // Use this for initialization
    void Start()
    {
        card = GetComponent<ACard>();
        clip = LevelCTL.instance.GetComponent<LevelCTL06>().combSound;
    }

    Vector3 targetPos;

    /// <summary>
    /// 设置目标位置
    /// </summary>
    /// <param name="isWin"></param>
    public void SetCardFall(bool[] isWin)
    {
        int row = isWin.Length;
        int disCount = 0;
        if (!card.isWin)
        {
            for (int i = card.myRowInt; i < row; i++)
            {
                if (isWin[i]) disCount++;
            }
            // Example: with isWin {false, true, true}, a non-winning card at myRowInt 1 counts
            // indices 1 and 2, giving disCount 2 and targetDis 3.
            targetDis = card.myRowInt + disCount;
        }
        else
        {
            for (int i = 0; i < card.myRowInt; i++)
            {
                if (isWin[i]) disCount++;
            }
            targetDis = disCount;
        }

        cardFallDis = disCount;

        targetPos = Cards.instance.cards[card.myGroupInt, targetDis].startPos;
    }

    public void SetNewCard()
    {
        card.startPos = targetPos;
        if (card.cardWinAnm != null)
            card.cardWinAnm.gameObject.SetActive(false);
        card.myRowInt = targetDis;
    }
    public void CardFall()
    {
        // Fall time grows with the square root of the distance: 1 row takes 0.5 s, 4 rows take 1 s
        // and 0 rows take no time. The sound plays halfway through.
        float allTime = 0.5f * Mathf.Sqrt(cardFallDis);
        transform.DOLocalMove(targetPos, allTime).SetEase(Ease.OutBounce);
        Sound.instances.PlayEffectDelay("audio_ui_pause_btn", allTime * 0.5f, 1f);
    }
}
