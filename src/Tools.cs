/*
 * Holds a random-chance helper and a lazily created ToolsGo host object that persists across
 * scenes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Tools
{

    /// <summary>
    /// 以probty的概率返回True，用于概率计算
    /// </summary>
    public static bool Probty(float probty)
    {
        // The float Range can return 1, so a probty of 0 is never true and a probty of 1 is true
        // except on that draw.
        return probty > UnityEngine.Random.Range(0f, 1f);
    }

    private static ToolsGo toolInstance;

    public static ToolsGo ToolIntance
    {
        get
        {
            if (toolInstance == null)
            {
                // Created on first access, and its Awake keeps it alive across scene loads.
                toolInstance = new GameObject("ToolsGo").AddComponent<ToolsGo>();
            }
            return toolInstance;
        }
    }



}

public sealed class ToolsGo : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
