using UnityEngine;
using DG.Tweening;

/// <summary>
/// One reel symbol on the grid. It spins while the reels turn, stops on its own type's sprite, the
/// groups one after another, and the last card to stop continues the round.
/// </summary>
public class ACard : MonoBehaviour, NCard.ICardMoveAnm, NCard.ICardShowType
{
    public enum CardGroup
    {
        Group00, Group01, Group02, Group03, Group04, Group05,
    }

    public enum CardRow
    {
        Row00, Row01, Row02, Row03,
    }

    public ACardProb.CardType cardType = ACardProb.CardType.Type01;
    public SpriteRenderer cardSpiRender;
    public GameObject cardWinAnm;//中奖动画
    public GameObject cardWinAnmSpecail;//特殊牌动画
    public bool isInGame = true;
    public CardGroup myGroup;
    public CardRow myRow;
    public float pointCreditsValue;
    public Vector3 startPos;
    public bool isWin;

    // Cards still turning in this spin; the last one to stop ends the spin animation.
    static int movingCards;
    bool isMoving;

    public int myGroupInt
    {
        get { return (int)myGroup; }
    }

    public int myRowInt
    {
        get { return (int)myRow; }
        set { myRow = (CardRow)value; }
    }

    public bool IsWin
    {
        get { return isWin; }
        set { isWin = value; }
    }

    void Awake()
    {
        startPos = transform.localPosition;
    }

    void Update()
    {
        if (isMoving)
        {
            cardSpiRender.sprite = CardData.instance.GetRandomCardSpi();
        }
    }

    public void CardStartMove()
    {
        if (!isMoving)
        {
            isMoving = true;
            movingCards++;
        }
    }

    /// <summary>
    /// Each group stops 0.35 s after the one before it.
    /// </summary>
    public void CardStopMove()
    {
        Invoke("StopAtType", 0.35f * myGroupInt);
    }

    void StopAtType()
    {
        if (!isMoving)
        {
            return;
        }
        isMoving = false;
        CardShowType();
        OnMoveAnmEnd();
    }

    public void OnMoveAnmEnd()
    {
        movingCards--;
        if (movingCards == 0)
        {
            LevelCTL.instance.OnSpinAnmPlayEnd();
        }
    }

    public void CardShowType()
    {
        cardSpiRender.sprite = CardData.instance.allCardProbInfo[cardType].cardSpi;
    }

    public void NormalWinAnm()
    {
        if (cardWinAnm == null)
        {
            cardWinAnm = Instantiate(CardData.instance.cardWinAnm);
            cardWinAnm.transform.SetParent(transform);
        }
        cardWinAnm.transform.localPosition = Vector3.zero;
        cardWinAnm.SetActive(false);
        cardWinAnm.SetActive(true);
    }

    public void CardShowWinAnm()
    {
        if (isWin)
        {
            NormalWinAnm();
        }
    }

    public void StopAllAnm()
    {
        if (cardWinAnm)
        {
            cardWinAnm.SetActive(false);
        }
        if (cardWinAnmSpecail)
        {
            cardWinAnmSpecail.SetActive(false);
        }
    }

    /// <summary>
    /// Undoes what the win animations moved: back to its start place and size.
    /// </summary>
    public void ResetACard()
    {
        transform.DOKill();
        transform.localPosition = startPos;
        transform.localScale = Vector3.one;
        isWin = false;
    }
}
