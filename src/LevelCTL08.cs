/*
 * Gold-wild progress level. Each round that can pay the bet deducts it and moves a counter shown
 * on a fill bar. At 50, 60 and 65, further line groups of cards are marked to stay wild and their
 * effects play. At 68 every mark except the center card is cleared and the counter restarts.
 * Marked cards become wild in each spin result through Card08.SetWild.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class LevelCTL08 : MonoBehaviour, NLevelCTL.ISetSpinResult, NLevelCTL.IARoundStart {
    private List<Card08> cards08 = new List<Card08>();

    private LevelCTL levelCtl;
    public GameObject goldWildCardAnm;

    public ACard centerCard;

    public GameObject oneLineGroup;
    public List<ACard> oneLineCards;

    public GameObject twoLineGroup;
    public List<ACard> twoLineCards;

    public GameObject threeLineGroup;
    public List<ACard> threeLineCards;

    public Image goldWildProgressBar;

    private int goldWildProgress;

    ChooseYourBetForm betChooseForm;

    private int GoldWildProgress
    {
        get { return goldWildProgress; }
        set
        {
            goldWildProgress = value;
            // The bar fills in proportion to 68, the reset point; for example, a counter of 34
            // fills half the bar.
            this.goldWildProgressBar.GetComponent<Image>().DOFillAmount(this.goldWildProgress / 68f, 1f);
        }
    }
    void Start()
    {
        this.levelCtl = LevelCTL.instance;
        this.cards08.Clear();
        foreach (var item in Cards.instance.allCards)
        {
            // Adds a Card08 to every card so marks can be kept per card.
            this.cards08.Add(item.gameObject.AddComponent<Card08>());
        }

        LoadPrefab.LoadUI("ChooseBet", UIComForms.instance.transform);
    }
    void Update()
    {

    }

    private void SetWilds()
    {
        this.cards08.ForEach(card =>
        {
            card.SetWild();
        });
    }

    private void SetCardWild(List<ACard> cardList)
    {
        foreach (var item in cardList)
        {
            item.GetComponent<Card08>().isStayIn = true;
            MyExten.SetAlpha(item.cardSpiRender, 0);
        }
    }

    private void ClearCardWildAll()
    {
        foreach (var item in this.cards08)
        {
            item.isStayIn = false;
            item.ShowCardSpi();
        }
        // The center card stays wild even after a reset.
        this.centerCard.GetComponent<Card08>().isStayIn = true;
        MyExten.SetAlpha(this.centerCard.cardSpiRender, 0);

        ClearBigWild(this.oneLineGroup);
        ClearBigWild(this.twoLineGroup);
        ClearBigWild(this.threeLineGroup);
    }

    private void ClearBigWild(GameObject go)
    {
        go.SetActive(false);
    }

    private void PlayGoldWildAnm(GameObject go)
    {
        go.SetActive(false);
        go.SetActive(true);
    }

    #region IARoundStart Members

    public void ARoundStart()
    {
        this.levelCtl.UniARoundStart();
        this.centerCard.GetComponent<Card08>().isStayIn = true;
        // When credits fall short, no bet is taken, the counter does not move and this method
        // starts no spin.
        if (GameData.gameData.TotalCredits >= GameData.gameData.CurBet)
        {
            GameData.CostCredits(GameData.gameData.CurBet);
            this.GoldWildProgress++;
            SetProgrssWild();
        }
    }
    #endregion
    private void SetProgrssWild()
    {
        // Checks use exact values, so each threshold fires once per cycle. Earlier marks are kept,
        // so at 65 all three line groups are wild. The three-second wait lets the gold wild effect
        // play before the spin.
        if (this.goldWildProgress == 50)
        {
            SetCardWild(this.oneLineCards);
            PlayGoldWildAnm(this.oneLineGroup);
            Invoke("ASpinStart", 3f);
        }
        else if (this.goldWildProgress == 60)
        {
            SetCardWild(this.twoLineCards);
            PlayGoldWildAnm(this.twoLineGroup);
            Invoke("ASpinStart", 3f);
        }
        else if (this.goldWildProgress == 65)
        {
            SetCardWild(this.threeLineCards);
            PlayGoldWildAnm(this.threeLineGroup);
            Invoke("ASpinStart", 3f);
        }
        else if (this.goldWildProgress == 68)
        {
            ClearCardWildAll();
            // Goes through the property so the bar animates back to empty.
            this.GoldWildProgress = 0;
            Invoke("ASpinStart", 1f);
        }
        else
        {
            ASpinStart();
        }
    }

    private void ASpinStart()
    {
        this.levelCtl.ASpinStart();
    }

    #region ISetSpinResult Members

    public void SetSpinResult()
    {
        this.levelCtl.UniSetSpinResult();
        SetWilds();
        this.levelCtl.StartPlaySpinAnm();
    }
    #endregion
}
