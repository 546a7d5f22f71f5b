/*
 * A ScriptableObject asset, created from the editor's Create menu, that holds an editable list of
 * rows. Each row pairs a name string with float and bool values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "_只读配置文件/创建默认配置文件")]
public class ConfigData : ScriptableObject
{
    public List<ConfigTable> table = new List<ConfigTable>();
}

[Serializable]
public class ConfigTable
{
    public string itemNameString = string.Empty;
    public float itemValueFloat = 0;
    public float itemValueInt = 0;
    public bool itemBool = false;
}
