/*
 * Hides a card behind a wild overlay. The first call creates and places the overlay and returns
 * true; later calls reuse it. DestroyWildMask restores the card's opacity before removing the
 * overlay.
 */
using DG.Tweening;
using UnityEngine;

public class Card02 : MonoBehaviour
{
	private ACard myCard;

	public bool isStayInWild = false;

	public GameObject wildMask;
	// Use this for initialization
	void Start ()
	{
		myCard = GetComponent<ACard> ();
	}

	public bool SetWildStayIn()
	{
		var isFirst = false;//本卡转动过未
		if (wildMask == null) {
			isFirst = true;
			wildMask = Instantiate (LevelCTL.instance.GetComponent<LevelCTL02> ().aWildMask);
			wildMask.transform.SetParent (Cards.instance.transform);
			// The overlay sits 5 units above the card on the y axis, parented under the Cards
			// object.
			wildMask.transform.position = transform.position + new Vector3 (0, 5, 0);
			wildMask.name = myCard.myGroup + "_" + myCard.myRow;
		}
		myCard.cardSpiRender.DOColor(new Color(1, 1, 1,0), 0.5f);
		wildMask.SetActive (true);
		return isFirst;
	}

	public void DestroyWildMask()
	{
		if (wildMask != null) {
			myCard.cardSpiRender.SetAlpha (1);
			Destroy (wildMask);
		}
	}
}
