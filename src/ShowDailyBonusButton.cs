/*
 * Opens the daily bonus form on click, through an internet time request that takes
 * DailyBonusForm.ShowForm as its callback.
 */
using UnityEngine;

public class ShowDailyBonusButton : MonoBehaviour
{
	void Start ()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(ShowDailyBonusForm);
    }
    void ShowDailyBonusForm()
    {
        ConnectInternet.instance.GetInternetTime(DailyBonusForm.ShowForm,true);
    }
}
