/*
 * Asset type, creatable from the Unity Create menu, holding a list of BetInfo entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "_只读配置文件/倍率信息")]
public class BetInfoConfigs : ScriptableObject {
    public List<BetInfo> bets = new List<BetInfo>();
}
