/*
 * Asset type, creatable from the Unity Create menu, holding a list of GradeInfo entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "_只读配置文件/等级信息")]
public class GradeInfoConfigs : ScriptableObject {
    public List<GradeInfo> grades = new List<GradeInfo>();
}
