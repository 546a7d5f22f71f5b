/*
 * Fills one Text with the VIP benefits of the level set in the inspector, one value per line, read
 * from VipData when the component starts.
 */
using UnityEngine;
using UnityEngine.UI;
public class AVipBenifit : MonoBehaviour {
	public Text tex;
	public int level = 0;
	void Start () {
		Init();
	}
	void Update () {
	}
	
	public void Init() {
		VipInfo info = VipData.Instance.GetVipInfo(level);
		tex.text = string.Empty;
		tex.text += "X"+info.coinsPurchaseBet.ToString("n1")+"\n";
		tex.text += "+"+info.maxBetIdAdd.ToString("n0")+"\n";
		tex.text += "X"+info.hourBonusBet.ToString("n0")+"\n";
		tex.text += "X"+info.dailyBonusBet.ToString("n0")+"\n";
		tex.text += "X"+info.levelUpBonusBet.ToString("n0")+"\n";
		// Exp bonus is held as a fraction, so an expBet of 0.25 shows as 25%.
		tex.text += (info.expBet*100).ToString("n0")+"%\n";
		tex.text += "X"+info.freeBreakPiggyBank.ToString("n1")+"\n";
	}
}
