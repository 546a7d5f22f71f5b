/*
 * Shows the credits and diamonds a collected set paid. Its button plays a back sound and shrinks
 * the form vertically before deactivating it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LootRewardForm : MonoBehaviour
{
    public Button collectButton;
    public Text creditsText;
    public Text diamondsText;

    void Awake()
    {

    }

    void Start()
    {
        collectButton.onClick.AddListener(CloseForm);
    }

    void Update()
    {

    }

    public void ShowForm(float credits ,float diamonds)
    {
        creditsText.text = "Credits:" + credits.ToString("n0");
        diamondsText.text = "Diamonds:" + diamonds.ToString("n0");
    }

    public void CloseForm()
    {
        Sound.instances.PlayEffect(SoundList.audio_ui_back);
        // Deactivation happens only after the 0.3-second scale tween completes.
        transform.DOScaleY(0f, 0.3f).OnComplete(()=> {
            gameObject.SetActive(false);
        });
    }
}
