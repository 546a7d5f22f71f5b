using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class VipView : MonoBehaviour {
	public static VipView instance;

	public Button closeButton;
	
	public Text vipLevel;
	public Text levelupNeedExpText;
	public Image expBar;
	void Start () {
		Init();
		closeButton.onClick.AddListener(CloseView);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void Init() {
		vipLevel.text = VipData.Instance.vipLevel.data.ToString("n0");
		// Clamped at zero so the remaining experience never shows as negative.
		levelupNeedExpText.text = Mathf.Max(0, VipData.Instance.GetCurVipLevelUpNeedExp() - VipData.Instance.curVipExp.data).ToString();
		// Multiplying by 1f forces float division; with integers the bar would be empty until
		// full.
		expBar.fillAmount = VipData.Instance.curVipExp.data*1f/VipData.Instance.GetCurVipLevelUpNeedExp();
	}

	/// <summary>
	/// Loads a new view under the shared UI root and dims the background behind it.
	/// </summary>
	public static void ShowView() {
		instance = LoadPrefab.LoadUI<VipView>("VipView", UIComForms.instance.transform);
		UIComForms.instance.ShowUIMask(0.6f);

		Sound.instances.PlayEffect("audio_ui_sub_window_pop_up_01");
	}

	public void CloseView() {
		Sound.instances.PlayEffect("audio_ui_back");

		// The view is destroyed when the scale tween ends, while the mask fades in parallel; the
		// next ShowView loads a new one.
		transform.DOScaleY(0, 0.25f).OnComplete(()=>{
			Destroy(gameObject);
		});
		UIComForms.instance.CloseMask(0.25f);
	}
}
