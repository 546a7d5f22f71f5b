/*
 * Fills one pay-table entry from a card probability record: the card's sprite goes to the
 * renderer, and the text block depends on the card type. Cards that are not special, and free-spin
 * cards, get one line for each symbol count whose value is positive. Wild, bonus and jackpot cards
 * get fixed descriptions, and any other type hides the entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class APayTable : MonoBehaviour
{
    public SpriteRenderer cardSpi;
    public Text info;

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void Init(ACardProb prob)
    {
        cardSpi.sprite = prob.cardSpi;

        int i;
        if(prob.isSpecailCard == false)
        {
            info.text = "\n";
            // The index is the symbol count and starts at 1; for example, cardValues[3] = 2.5
            // yields "3X = 2.50 BET". Entries of zero or less are skipped.
            for (i = 1; i < prob.cardValues.Length; i++)
            {
                if (prob.cardValues[i] > 0)
                    info.text += i + "X = " + prob.cardValues[i].ToString("n2") + " BET\n";
            }
            info.text.Remove(0);
        }
        else if(prob.cardType == ACardProb.CardType.FreeSpin)
        {
            info.text = "\n";
            for (i = 1; i < prob.cardValues.Length; i++)
            {
                // Same layout as the bet lines, but the counts are shown without decimals and
                // labelled as free spins.
                if (prob.cardValues[i] > 0)
                    info.text += i + "X = " + prob.cardValues[i].ToString("n0") + " FREE SPINS\n";
            }
            info.text.Remove(0);
        }
        else if(prob.cardType == ACardProb.CardType.Wild)
        {
            info.text = "Substitutes for all symbols except for BONUS,FREESPIN and JACKPOT";
        }
        else if (prob.cardType == ACardProb.CardType.Bonus)
        {
            info.text = "Macth 3 or more Bonus symbols for BonusGame!";
        }
        else if (prob.cardType == ACardProb.CardType.Jackpot)
        {
            info.text = "3X= Winning MINOR\n4X= Winning MAJOR\n5X= Winning SUPER";
        }
        else
        {
            // Any other special type gets no entry, so the whole object is hidden.
            gameObject.SetActive(false);
        }
    }
}
