/*
 * Shows or hides the child object named WinPart along with the win flag, so Awake must find it
 * first.
 */
using UnityEngine;

public class ACube : MonoBehaviour
{
    private bool isWin = false;
    public GameObject winPart;

   public bool IsWin
    {
    get { return isWin;}
    set
     {
       isWin = value;
       winPart.gameObject.SetActive(value);
      }
    }

	void Awake () {
      winPart = this.transform.Find("WinPart").gameObject;
	}
}
