/*
 * Opens the VIP view when the Button on this GameObject is clicked.
 */
using UnityEngine;

public class VipButton : MonoBehaviour
{
    void Start()
    {
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(VipView.ShowView);
    }

    void Update()
    {

    }
}
