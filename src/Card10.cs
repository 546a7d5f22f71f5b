/*
 * Helper added to each card. It plays a hit effect over its card while the card is in play. The
 * effect is created once from the level controller's prefab and hidden two seconds later.
 */
using UnityEngine;

public class Card10 : MonoBehaviour {

    public GameObject beAttackAnm;
    public ACard card;


	// Use this for initialization
	void Start () {
        card = GetComponent<ACard>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangeType()
    {

    }

    public void PlayBeAttackAnm()
    {
        if (this.card.isInGame)
        {
            if (this.beAttackAnm == null)
            {
                this.beAttackAnm = GameObject.Instantiate(LevelCTL.instance.GetComponent<LevelCTL10>().cardBeAttackAnm);
            }
            this.beAttackAnm.transform.position = transform.position;
            // Turning the effect off and then on restarts it, even if it is still showing from an
            // earlier hit.
            this.beAttackAnm.gameObject.SetActive(false);
            this.beAttackAnm.gameObject.SetActive(true);
            Invoke("DisActiveAm", 2f);
        }
    }

    private void DisActiveAm()
    {
        if (this.beAttackAnm)
        {
            this.beAttackAnm.SetActive(false);
        }
    }
}
