/*
 * Helper added to each card. At result time it turns its card wild when the card is marked to stay
 * in, and it hides or shows the card sprite through alpha.
 */
using UnityEngine;


public class Card08 : MonoBehaviour {

    private ACard card;

    public GameObject goldWildAnm;
    public bool isStayIn;

    void Start()
    {
        this.card = GetComponent<ACard>();
    }

    public void SetWild()
    {
        if (this.isStayIn)
        {
            this.card.cardType = ACardProb.CardType.Wild;
        }
    }

    public void HideCardSpi()
    {
        MyExten.SetAlpha(this.card.cardSpiRender, 0);
    }

    public void ShowCardSpi()
    {
        MyExten.SetAlpha(this.card.cardSpiRender, 1);
    }
}
