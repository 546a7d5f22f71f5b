using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ALetter : MonoBehaviour {

    public Text creditsText;
    public Button btn;

	// Use this for initialization
	void Start () {
        // Bobs up 30 to 49 units and back, 2s each way, looping forever.
        this.transform.DOMoveY(this.transform.position.y + Random.Range(30, 50), 2).SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.Linear);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void ClickALetter()
    {

    }
}
