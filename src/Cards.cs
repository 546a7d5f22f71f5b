/*
 * Holds the grid of ACard components and drives their animations through the level's spin states.
 * Awake publishes the singleton and subscribes handlers to LevelCTL states, and Start scans child
 * ACards into allCards, a [group,row] grid, the in-game subset and their starting world positions.
 * A spin start stops and resets every card, the spin animation sets every card moving and stops
 * them one second later, and the win states raise the mask and animate winning or special cards.
 * The static helpers read the grid through the singleton, so they need Awake and InitCards to have
 * run first.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class Cards : MonoBehaviour
{
    public static Cards instance;
    /// <summary>
    /// Highest group index; arrays are sized one past it so the enum value indexes them directly.
    /// </summary>
    public ACard.CardGroup maxGroup;
    public int maxGroupInt
    {
        get
        {
            return (int)maxGroup;
        }
    }

    public ACard.CardRow maxRow;
    public int maxRowInt
    {
        get
        {
            return (int)maxRow;
        }
    }

    /// <summary>
    /// Fewest leading groups a pay line must match to win, compared against the match count in
    /// SpinResult.
    /// </summary>
    public ACard.CardGroup minWinGroup = ACard.CardGroup.Group03;
    public int minWinGroupInt
    {
        get
        {
            return (int)minWinGroup;
        }
    }

    public float transMinPosY;
    public float transMaxPosY;
    /// <summary>
    /// Every child card; allCardsInGame is the subset flagged isInGame, rebuilt by GetCards.
    /// </summary>
    public List<ACard> allCards = new List<ACard>();
    public List<ACard> allCardsInGame = new List<ACard>();

    public ACard[,] cards;

    public Vector3[,] cardsStartPos;

    public SpriteRenderer cardsMask;

    public AudioClip normalWinSound;

    // Use this for initialization
    void Awake()
    {
        // Set in Awake so components whose Start reads Cards.instance, such as CardGroup.Init,
        // find it already assigned.
        instance = this;
        AddListeners();
    }

    // Use this for initialization
    void Start()
    {
        InitCards();
    }

    // Update is called once per frame
    void Update()
    {
    }

    void AddListeners()
    {
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.ASpinStart, ASpinStart);
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.StartPlaySpinAnm, PlayAllCardMoveAnm);
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.PlaySpinWinAnm, PlayNormalWinAnm);
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.FristFreeSpin, delegate(){ PlaySpecailSpinWinAnm(ACardProb.CardType.FreeSpin); });
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.StartBonusGame, delegate(){ PlaySpecailSpinWinAnm(ACardProb.CardType.Bonus); });
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.StartJackpotGame, delegate(){ PlaySpecailSpinWinAnm(ACardProb.CardType.Jackpot); });
    }

    void InitCards()
    {
        allCards.Clear();
        // Both arrays get one extra slot per dimension so enum values act as indices; slots with
        // no card stay null.
        cards = new ACard[maxGroupInt + 1, maxRowInt + 1];
        cardsStartPos = new Vector3[maxGroupInt + 1, maxRowInt + 1];
        allCards.AddRange(GetComponentsInChildren<ACard>());
        GetCards();
        GetCardStartPos();
        cardsMask.gameObject.SetActive(false);
    }

    public void GetCards()
    {
        allCardsInGame.Clear();
        foreach (var _card in allCards)
        {
            // A card whose group or row exceeds the maximum throws here, and two cards on the same
            // slot leave the later one in the grid.
            cards[_card.myGroupInt, _card.myRowInt] = _card;
            if (_card.isInGame)
            {
                allCardsInGame.Add(_card);
            }
        }
    }

    public void GetCardStartPos()
    {
        foreach (var _card in allCards)
        {
            // World positions are captured once at Start, before any spin moves the cards.
            cardsStartPos[_card.myGroupInt, _card.myRowInt] = _card.transform.position;
        }
    }

    public void ASpinStart()
    {
        StopLastAnm();
    }

    public void StopLastAnm()
    {
        foreach (var _card in allCards)
        {
            _card.StopAllAnm();
            _card.ResetACard();
        }
    }

    public void PlayAllCardMoveAnm()
    {
        cardsMask.gameObject.SetActive(false);
        foreach (var _card in allCards)
        {
            _card.CardStartMove ();
        }
        // Invoke looks the method up by name, so renaming AllCardStopMove stops the cards from
        // halting; movement lasts one second.
        Invoke("AllCardStopMove",1);
    }

    public void AllCardStopMove()
    {
        foreach (var _card in allCards)
        {
            _card.CardStopMove ();
        }
    }

    public void PlaySpecailSpinWinAnm(ACardProb.CardType type)
    {
        cardsMask.gameObject.SetActive(true);
        foreach (var _card in allCards)
        {
            if(_card.cardType == type)
            {
                // Matching cards shift -20 on local z, then scale to 1.2 and move to 1.2 times
                // their world position over 0.4s, with two yoyo loops returning them to where they
                // started.
                _card.transform.localPosition+=new Vector3(0,0,-20);
                _card.transform.DOScale(1.2f,0.4f).SetEase(Ease.OutBack).SetLoops(2,LoopType.Yoyo);
                _card.transform.DOMove(_card.transform.position*1.2f,0.4f,false).SetEase(Ease.OutBack).SetLoops(2,LoopType.Yoyo);
            }
            else
            {
                _card.transform.localPosition = _card.transform.localPosition;
            }
        }
    }

    public void PlaySpinWinAnm()
    {
        // Iterating a 2D array visits every slot, including unfilled ones.
        foreach (ACard _card in cards) {
            _card.CardShowWinAnm ();
        }
    }

    public void PlayNormalWinAnm()
    {
        // The mask and the win sound appear only when the spin won; the position reset below runs
        // either way.
        if(LevelCTL.instance.spinResult.isWin)
        {
            cardsMask.gameObject.SetActive(true);
            if (normalWinSound)
                Sound.instances.PlayEffect (normalWinSound, 1f);
        }
		foreach (var card in cards) {
			// Each card returns to its stored start position before any win animation plays.
			card.transform.localPosition = card.startPos;
			if (card.IsWin) {
				// Special cards play the normal win animation here only if they are Wild; the
				// other special types are animated by PlaySpecailSpinWinAnm.
				if (!CardData.instance.allCardProbInfo [card.cardType].isSpecailCard||card.cardType == ACardProb.CardType.Wild)
					card.NormalWinAnm ();
			}
		}
    }

	public static ACard GetCard(int group,int row)
	{
		return instance.cards [group, row];
	}

    public static ACard GetCard(ACard.CardGroup group,ACard.CardRow row)
    {
        return instance.cards[(int)group, (int)row];
    }

    public static ACardProb.CardType GetCardType(int group,int row)
    {
       return instance.cards[group, row].cardType;
    }

    public static ACardProb.CardType GetCardType(ACard.CardGroup group, ACard.CardRow row)
    {
        return instance.cards[(int)group, (int)row].cardType;
    }

    //使用前需要先GetCards()
    public static List<ACard> GetCardNumInGame(ACardProb.CardType type)
    {
        // A new list is returned on each call, so callers may keep or change it freely.
        List<ACard> cards = new List<ACard>();
        cards.Clear();
        foreach (ACard card in instance.allCardsInGame)
        {
            if (card.cardType == type)
            {
                cards.Add(card);
            }
        }
        return cards;
    }

    public static void ShowCardType(float delayTime) {
        // Runs ShowCard by name after delayTime seconds on the singleton.
        instance.Invoke("ShowCard",delayTime);
    }

    void ShowCard(){
        foreach (var _card in instance.allCards) {
            _card.CardShowType();
        }
    }

    public static void ClearWinAnm()
    {
        instance.cardsMask.gameObject.SetActive(false);
        foreach (var _card in instance.allCards)
        {
            // Unity object truthiness: cards that never created a win animation are skipped.
            if(_card.cardWinAnm)
            {
                _card.cardWinAnm.SetActive(false);
            }
        }
    }
}
