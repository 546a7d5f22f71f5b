/*
 * Holds the string keys for configurable game values, grouped by feature: ad rewards, piggy bank,
 * shop and sale items, daily and hourly bonuses, turntable rewards, and other rates and bonuses.
 * Each constant's value is the same text as its name, so the constants can be passed wherever a
 * key string is needed. The class holds no state and has no behaviour.
 */
using UnityEngine;

public class RemoteKeys {
	#region watchAdRewardKeys

	public const string watchAdBaseCredits = "watchAdBaseCredits";
	public const string watchAdLevelAddCredits = "watchAdLevelAddCredits";
	public const string watchAdBaseLuckyPoints = "watchAdBaseLuckyPoints";
	public const string watchAdLevelAddLuckyPoints = "watchAdLevelAddLuckyPoints";

	#endregion


	#region piggyBack

	public const string piggyBankStartCredits = "piggyBankStartCredits";
	public const string piggyBankSaveRate = "piggyBankSaveRate";
	public const string piggyBankLevelAddCredits = "piggyBankLevelAddCredits";
	#endregion


	#region shopKeys

	public const string shopItemKeys = "shopItemKeys";
	public const string dollor0p99 = "dollor0p99";
	public const string dollor1p99 = "dollor1p99";

	public const string dollor2p99new = "dollor2p99new";
	public const string dollor4p99new = "dollor4p99new";
	public const string dollor9p99new = "dollor9p99new";
	public const string dollor19p99new = "dollor19p99new";

	#endregion


	#region onsaleKeys

	public const string shopOnsaleKeys = "shopOnsaleKeys";
	public const string onsale0p99 = "onsale0p99";
	public const string onsale1p99 = "onsale1p99";
	public const string enableOnsale = "enableOnsale";

	#endregion


	#region dailyBonus

	/// <summary>
	/// The value keeps this exact spelling, so any stored entry or lookup must use
	/// "dailyBonusBaseCreidts" as written.
	/// </summary>
	public const string dailyBonusBaseCreidts = "dailyBonusBaseCreidts";
	public const string dailyBonusDayAddCredits = "dailyBonusDayAddCredits";
	public const string dailyBonusBaseLuckyPoints = "dailyBonusBaseLuckyPoints";
	public const string dailyBonusDayAddLuckyPoints = "dailyBonusDayAddLuckyPoints";

	#endregion


	#region hourBonus

	public const string hourBonusBaseCredits = "hourBonusBaseCredits";
	public const string hourBonusLevelAddCredits = "hourBonusLevelAddCredits";
	#endregion


	#region turnTable

	public const string turnTableRewards = "turnTableRewards";
	#endregion


	#region others

	public const string rateUsLocalBonusCredits = "rateUsLocalBonusCredits";
	public const string rateUsOnlineBonusCredits = "rateUsOnlineBonusCredits";
	/// <summary>
	/// Rates and per-bet values here are only key names; their numbers come from wherever the keys
	/// are looked up.
	/// </summary>
	public const string gameBackRate = "gameBackRate";
	public const string luckyStarPerBet = "luckyStarPerBet";
	#endregion
}
