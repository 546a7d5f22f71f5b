/*
 * Builds a grid of player logos by cloning a template once per available sprite. Choosing a logo
 * sets PlayerData.Instance.PlayerLogoIndex, which saves the index and broadcasts the change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIChooseLogoForm : MonoBehaviour
{
    public Button closeForm;//关闭窗口按钮
    public GameObject logos;
    public GameObject aLogo;
    private void Start()
    {
        InitForm();

        // Closing hides this panel and also closes the player info form that holds it.
        closeForm.onClick.AddListener(delegate ()
        {
            gameObject.SetActive(false);
            UIPlayerInfoForm.instance.CloseForm();
        });
    }
    void Update()
    {

    }

    private void InitForm()
    {
        // Starts at 1 and stops at the first missing sprite, so the logos must be numbered without
        // gaps, and sprite 0 is never offered.
        int index = 1;
        while (true)
        {
            GameObject logo = GameObject.Instantiate(aLogo);
            logo.transform.SetParent(logos.transform);
            logo.GetComponent<Image>().sprite = PlayerData.LoadSpi(index);
            if (logo.GetComponent<Image>().sprite == null)
            {
                Destroy(logo);
                break;
            }
            // Copied on each pass so that each listener keeps its own index.
            int copyIndex = index;
            logo.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                ChooseALogo(copyIndex);
            });
            logo.SetActive(true);
            index++;
        }
    }

    private void ChooseALogo(int index)
    {
        Sound.instances.PlayEffect("audio_ui_kernel_select");
        PlayerData.Instance.PlayerLogoIndex = index;
    }
}
