/*
 * In-game menu with pay table, shop and close buttons and music and sound toggles. The static
 * ShowForm opens the mask and loads the prefab. Switching to the pay table or the shop closes the
 * mask and deactivates this form, without destroying it, before opening the other form.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

public class MainMenuFormInGame : MonoBehaviour 
{
    public static MainMenuFormInGame instance ;

    public Button payTableButton;
    public Button buyCreditsButton;
    public Toggle musicToggle;
    public Toggle soundToggle;
    public Button closeButton;

    public AudioClip openClip;
    void Awake()
    {
        instance = this;
    }
    void Start () 
    {
        Init();
    }

    void Update () 
    {
    
    }

    void Init()
    {
        payTableButton.onClick.AddListener(ShowPayTableForm);
        buyCreditsButton.onClick.AddListener(ShowShopForm);
        musicToggle.onValueChanged.AddListener(MusicCTL);
        soundToggle.onValueChanged.AddListener(SoundCTL);
        closeButton.onClick.AddListener(CloseForm);

        // isOn is set after the listeners are added, so a toggle whose value changes fires
        // MusicCTL or SoundCTL, which writes the saved state back to Sound. A stored 0 means on.
        if (PlayerPrefs.GetInt("IsMusicOff",0) == 0)
        {
            musicToggle.isOn = true;
        }
        else
        {
            musicToggle.isOn = false;
        }
        if (PlayerPrefs.GetInt("IsSoundOff",0) == 0)
        {
            soundToggle.isOn = true;
        }
        else
        {
            soundToggle.isOn = false;
        }

    }

    public static void ShowForm()
    {
        UIComForms.instance.ShowUIMask(0.6f);
        Sound.instances.PlayEffect("audio_ui_sub_window_pop_up_02");
        LoadPrefab.LoadUI("MainMenuForm",UIComForms.instance.transform);
    }
    public void CloseForm()
    {
        UIComForms.instance.CloseMask(0.2f);
        Sound.instances.PlayEffect("audio_ui_back");
        // The form is destroyed only after the 0.2 second vertical shrink finishes.
        transform.DOScaleY(0,0.2f).OnComplete(delegate ()
            {
                Destroy(gameObject);
            });
    }
    public void ShowPayTableForm()
    {
        UIComForms.instance.CloseMask();
        gameObject.SetActive(false);
        LoadPrefab.LoadUI<PayTableForm>("PayTable",UIComForms.instance.transform).ShowForm();
    }
    public void ShowShopForm()
    {
        UIComForms.instance.CloseMask();
        gameObject.SetActive(false);
        UIShop.ShowForm();
    }
   
    /// <summary>
    /// The toggles report on while Sound stores off, so the value is inverted.
    /// </summary>
    public void SoundCTL(bool isOn)
    {
        Sound.instances.IsSoundOff = !isOn;
    }
    public void MusicCTL(bool isOn)
    {
        Sound.instances.IsMusicOff = !isOn;
    }
}
