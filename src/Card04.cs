/*
 * Flies a progress effect from this card to the level's progress bar when the card scores a bonus
 * point. The effect is built from the level's prefab on first use and then reused: it is shown at
 * the card, tweened over one second, and hidden.
 */
using DG.Tweening;
using UnityEngine;

public class Card04 : MonoBehaviour
{

    ACard myCard;
    LevelCTL04 levelCtl04;

    GameObject cardAnm;


    // Use this for initialization
    void Start()
    {
        myCard = GetComponent<ACard>();
        levelCtl04 = LevelCTL.instance.GetComponent<LevelCTL04>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayCardBonus()
    {

        Sound.instances.PlayEffect("UI_jinbifeichu", 1);

        if (cardAnm == null)
        {
            cardAnm = Instantiate(levelCtl04.progressAnm);

        }

        cardAnm.SetActive(true);

        cardAnm.transform.position = transform.position;

        cardAnm.transform.DOMove(levelCtl04.progressBarImg.transform.position, 1).OnComplete(() =>
        {
            cardAnm.SetActive(false);
        });
    }
}
