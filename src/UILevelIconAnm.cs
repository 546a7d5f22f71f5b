/*
 * After a 0.2 s delay, bobs the icon 10 units up and back from its position, linearly and
 * endlessly.
 */
using UnityEngine;
using DG.Tweening;
public class UILevelIconAnm : MonoBehaviour
{

    void Start ()
    {
        Invoke("SetAnm", 0.2f);
	}

    private void SetAnm()
    {
        float startY = transform.position.y;
        transform.DOMoveY(startY + 10f, 2f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
