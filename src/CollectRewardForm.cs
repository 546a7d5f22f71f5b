/*
 * Keeps the most recently woken form in a static instance, and shows or hides the form by
 * activating or deactivating its own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectRewardForm : MonoBehaviour
{
    public static CollectRewardForm instance;
    public Button closeButton;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    private void InitForm()
    {

    }
    public void ShowRewardForm()
    {
        this.gameObject.SetActive(true);
    }

    public void CloseRewardForm()
    {
        this.gameObject.SetActive(false);
    }

}
