/*
 * Holds VIP progress: a lazily created singleton loads per-level VipInfo records from a JSON
 * resource into a dictionary keyed by level, and keeps the player's level and experience in
 * PlayerPrefs-backed fields. AddVipExp adds experience and promotes level by level, carrying the
 * remainder. Lookups by level return null for absent levels.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
public class VipData {
	static VipData _instance = null;
	const string vipInfoPath = "Configs/VipInfo";

	public const int MaxVipLevel = 7;
	Dictionary<int, VipInfo> vipInfos = new Dictionary<int, VipInfo>();

	/// <summary>
	/// A new player starts at level 1; every level up to MaxVipLevel needs an entry, since
	/// threshold lookups index the dictionary directly.
	/// </summary>
	public SInt vipLevel = new SInt("VipData_VipLevel",1);
	public SInt curVipExp = new SInt("VipData_CurVipExp", 0);
	public const string vipLevelUpMessage = "VipData_VipLevelUp_Message";
	public const string vipExpChangedMessage = "VipData_VipExpChanged_Message";

	public static VipData Instance {
		get {
			if(_instance == null) {
				_instance = new VipData();
				_instance.Init();
			}
			return _instance;
		}
	}

	void Init() {
		GetRemoteConfigs();
		LoadLocalConfigs();
	}
	void GetRemoteConfigs() {
		
	}

	void LoadLocalConfigs() {
		vipInfos.Clear();
		string jsonStr = (Resources.Load(vipInfoPath)).ToString();

		JsonData infoDatas = JsonMapper.ToObject(jsonStr);
		// Expects a JSON array of objects, one per level, with each field parsed from its text
		// form.
		for(int i=0;i < infoDatas.Count;i++) {
			VipInfo info = new VipInfo();
			info.level = int.Parse((infoDatas[i]["level"]).ToString());
			info.vipTitle = (infoDatas[i]["vipTitle"]).ToString();
			info.expBet = float.Parse((infoDatas[i]["expBet"]).ToString());
			info.levelUpNeedExp = int.Parse((infoDatas[i]["levelUpNeedExp"]).ToString());
			info.maxBetIdAdd = int.Parse((infoDatas[i]["maxBetIdAdd"]).ToString());
			info.coinsPurchaseBet = float.Parse((infoDatas[i]["coinsPurchaseBet"]).ToString());
			info.hourBonusBet = float.Parse((infoDatas[i]["hourBonusBet"]).ToString());
			info.levelUpBonusBet = float.Parse((infoDatas[i]["levelUpBonusBet"]).ToString());
			info.dailyBonusBet = float.Parse((infoDatas[i]["dailyBonusBet"]).ToString());
			info.freeBreakPiggyBank = float.Parse((infoDatas[i]["freeBreakPiggyBank"]).ToString());
			// Add throws on a repeated level, so each level must appear once.
			vipInfos.Add(info.level, info);
		}
				
	}

	public int GetCurVipLevelUpNeedExp() {
		return vipInfos[vipLevel.data].levelUpNeedExp;
	}

	public void AddVipExp(int exp) {
		// Once at the cap, further experience is dropped rather than stored.
		if(vipLevel.data >= MaxVipLevel) {
			return;
		}

		curVipExp.data += exp;
		// Example: at level 2 needing 100 with 80 stored, adding 50 gives 130, leaves 30 and moves
		// to level 3; if 30 still meets level 3's need, AddVipExp(0) promotes again.
		if(curVipExp.data >= GetCurVipLevelUpNeedExp()) {
			curVipExp.data -= GetCurVipLevelUpNeedExp();
			VipLevelUp();
			if(curVipExp.data >= GetCurVipLevelUpNeedExp()) {
				AddVipExp(0);
			}
		}
	}

	public void VipLevelUp() {
		if(vipLevel.data >= MaxVipLevel) {
			return;
		}
		vipLevel.data++;
		
	}

	public VipInfo GetVipInfo(int level) {
		if(vipInfos.ContainsKey(level)) {
			return vipInfos[level];
		}
		return null;
	}
	public VipInfo GetCurVipInfo() {
		return GetVipInfo(vipLevel.data);
	}
}
