/*
 * Component for one card group: on Start it indexes its child ACard components by row into cards,
 * and PlayGroupAnm creates one animation object under itself on first use and restarts it on each
 * call.
 */
using UnityEngine;

public class CardGroup : MonoBehaviour
{
    public ACard.CardGroup cardGroup;
    public int cardGroupInt{
    	get{
    		return (int)cardGroup;
    	}
    	set{
    		cardGroup = (ACard.CardGroup)value;
    	}
    }

    public ACard[] cards;

    public GameObject groupAnm;

	// Use this for initialization
	void Start () {
	    Init ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void Init(){
	    // Sized maxRowInt+1 so a row enum value is used directly as the index; a child on a row
	    // above maxRow throws, and two children on the same row leave the later one found.
	    cards = new ACard[Cards.instance.maxRowInt+1];
	    foreach(var _card in GetComponentsInChildren<ACard>())
	    {
	    	cards[_card.myRowInt]=_card;
	    }
	}

	public void PlayGroupAnm(GameObject anm)
	{
		if(groupAnm==null)
		{
			// Created only once and reused afterwards, so the prefab passed on later calls is
			// ignored.
			groupAnm = Instantiate(anm);
			groupAnm.gameObject.name = "groupAnm_"+cardGroupInt.ToString();
            groupAnm.transform.SetParent(this.transform);
		}
		groupAnm.transform.localPosition = Vector3.zero;
		// Turning the object off and then on restarts its animation even when it was already
		// active.
		groupAnm.SetActive(false);
		groupAnm.SetActive(true);
	}
}
