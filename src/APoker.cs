/*
 * One card of the lucky-cards mini-game, driven by LuckyCards. SetKind rolls a random suit and
 * picks its sprite. ShowPoker flips the card and returns a payout multiplier, and the end of the
 * flip calls LuckyCards.CountWin. CountWin moves every card along with MoveNext, and a card that
 * passes the right edge wraps back to the hidden slot as the next card.
 */
using UnityEngine;
using DG.Tweening;

public class APoker : MonoBehaviour {

    public enum PokerColor {
        Black = 1,
        Red = 2,
    }

    public enum PokerKind {
        Spade = 1,
        Heart = 2,
        Club = 3,
        Diamond = 4,
    }

    PokerKind myPokerKind;
    public PokerKind MyPokerKind
    {
        get
        {
            return myPokerKind;
        }
        set
        {
            myPokerKind = value;
            // Color is only set here, so it always matches the suit: Spade and Club are Black,
            // Heart and Diamond are Red.
            if (value == PokerKind.Spade || value == PokerKind.Club)
            {
                myPokerColor = PokerColor.Black;
            }
            else
            {
                myPokerColor = PokerColor.Red;
            }
        }
    }
    public int MyPokerInt
    {
        set
        {
            // Values outside 1 to 4 are ignored and leave the previous suit in place.
            if (value == 1 || value == 2 || value == 3 || value == 4)
                MyPokerKind = (PokerKind)value;
        }
    }

    PokerColor myPokerColor;
    public PokerColor MyPokerColor
    {
        get
        {
            return myPokerColor;
        }
    }
    public Sprite pokerSpi;
    

    void Awake () {

    }

    // Use this for initialization
    void Start () {
        
    }

    // Update is called once per frame
    void Update () {
		
	}

    void OnEnable()
    {
    }

    public void SetKind()
    {

        // Random.Range with integers excludes the upper bound, so this yields 1 to 4, one value
        // per suit.
        MyPokerInt = Random.Range(1, 5);

        switch(myPokerKind)
        {
            case PokerKind.Spade: pokerSpi = LuckyCards.instance.spadeSpi; break;
            case PokerKind.Heart: pokerSpi = LuckyCards.instance.heartSpi; break;
            case PokerKind.Club: pokerSpi = LuckyCards.instance.clubSpi; break;
            case PokerKind.Diamond: pokerSpi = LuckyCards.instance.diamondSpi; break;
            default: break;
        }
        // The current and next cards keep pokerFrontSpi, so their suit stays hidden until flipped.
        // Other cards show their suit sprite at once.
        if (this == LuckyCards.instance.curShowPoker)
        {
            GetComponent<SpriteRenderer>().sprite = LuckyCards.instance.pokerFrontSpi;
        }
        else if (this == LuckyCards.instance.nextShowPoker)
        {
            GetComponent<SpriteRenderer>().sprite = LuckyCards.instance.pokerFrontSpi;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = pokerSpi;
        } 
    }

    public int ShowPoker(PokerColor color)
    {
        int mullBonus = 0;

        PlayShowAnm();
        if(color == myPokerColor)
        {
            // A color match pays double. The result multiplies LuckyCards' pending win, so a miss
            // returns 0 and wipes it.
            mullBonus = 2;
        }
        return mullBonus;
    }

    public int ShowPoker(PokerKind kind)
    {
        int mullBonus = 0;

        PlayShowAnm();
        if(kind == myPokerKind)
        {
            // A suit match pays four times, because a suit is a one-in-four guess while a color is
            // one-in-two.
            mullBonus = 4;
        }
        return mullBonus;
    }

    /// <summary>
    /// 显示牌面
    /// </summary>
    public void PlayShowAnm()
    {
        Sound.instances.PlayEffect("EF_fanpai",1f);
        // The card turns to 90 degrees (edge-on) and swaps to its suit sprite while edge-on, then
        // finishes to 180 over another 0.1 s. CountWin runs only after both tweens end.
        transform.DOLocalRotate(new Vector3(0, 90, 0), .1f).OnComplete (delegate 
        {
			GetComponent<SpriteRenderer>().sprite = pokerSpi;
            transform.DOLocalRotate(new Vector3(0, 180, 0), .1f).OnComplete(delegate 
            {
                LuckyCards.instance.CountWin();
            });
        });
    }

    public void MoveNext()
    {
        if(this == LuckyCards.instance.nextShowPoker)
        {
            LuckyCards.instance.curShowPoker = this;
        }
        transform.DOLocalMoveX(transform.localPosition.x + 200, .5f).OnComplete(delegate
        { 
            // Each call moves the card 200 units right. A card that reaches x >= 500 (for example,
            // one that started at 300) is parked at hideTrans, shown with pokerFrontSpi, made the
            // next card and given a new suit.
            if(transform.localPosition.x >= 500)
            {
                transform.localPosition = LuckyCards.instance.hideTrans.localPosition;
                GetComponent<SpriteRenderer>().sprite = LuckyCards.instance.pokerFrontSpi;
                LuckyCards.instance.nextShowPoker = this;
                SetKind();
                LuckyCards.instance.NextPoker();
            }
        });
    }

}
