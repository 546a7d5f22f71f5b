/*
 * Pay-table popup: on start it builds one APayTable entry from the template for every card
 * probability whose type is not Normal, then sizes the content container to fit them. ShowForm
 * only raises the mask and plays a sound; CloseForm lowers the mask and destroys the form.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PayTableForm : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so it points to the most recently awakened form.
    /// </summary>
    public static PayTableForm instance;

    public Button closeButton;

    public APayTable aPayTable;
    public Transform tableParent;
    List<APayTable> payTableList = new List<APayTable>();
    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start ()
    {
        Init();
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void Init()
    {
        closeButton.onClick.AddListener(CloseForm);

        payTableList.Clear();
        foreach (var cardProb in CardData.instance.allCardProbs)
        {
            if (cardProb.cardType != ACardProb.CardType.Normal)
            {
                APayTable payTable = Instantiate<APayTable>(aPayTable);
                // Passing false keeps the template's local layout instead of preserving its world
                // position.
                payTable.transform.SetParent(tableParent,false);
                // The card object is activated before Init reads its data.
                cardProb.gameObject.SetActive(true);
                payTable.Init(cardProb);
            
                payTableList.Add(payTable);
            }
        }
        // Width grows by 250 per entry plus 500; for example, 6 entries give 2000 x 500.
        tableParent.GetComponent<RectTransform>().sizeDelta = new Vector2(payTableList.Count * 250 + 500, 500);
    }

    public void ShowForm()
    {
        UIComForms.instance.ShowUIMask(0.6f);
        Sound.instances.PlayEffect("audio_ui_sub_window_pop_up_02");
    }

    public void CloseForm()
    {
        UIComForms.instance.CloseMask();
        Sound.instances.PlayEffect("audio_ui_back");
        Destroy(gameObject);
    }
    
}
