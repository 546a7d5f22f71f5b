using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// General-purpose holder on UI items, so click callbacks can read a value and cached components
/// from the clicked object.
/// </summary>
public class AArge : MonoBehaviour
{
    /// <summary>
    /// 随便存放的float<para></para> 一般存放金币
    /// </summary>
    public float argeFloat;
    /// <summary>
    /// 按钮脚本
    /// </summary>
    [HideInInspector] public Button button;
    /// <summary>
    /// 文本脚本
    /// </summary>
    [HideInInspector] public Text text;
    /// <summary>
    /// 自定义Image脚本
    /// </summary>
    [HideInInspector] public Image img;
    /// <summary>
    /// 滑动条 Slider
    /// </summary>
    [HideInInspector] public Slider slider;
    /// <summary>
    /// 自定义gameobj <para></para>一般用于存放Prefab
    /// </summary>
    public GameObject argeGo;
    /// <summary>
    /// 存放Go下的 文本脚本
    /// </summary>
    [HideInInspector] public Text argeText;
    /// <summary>
    /// 存放Go下的 图片脚本
    /// </summary>
    [HideInInspector] public Image argeImg;
    public string argeString = string.Empty;
    // Use this for initialization
    void Start()
    {
        // GetComponentInChildren also searches this object itself and skips inactive children.
        // Anything not found stays null. These fields are filled only in Start, so code running
        // earlier sees nulls.
        if (GetComponentInChildren<Button>())
        {
            button = GetComponentInChildren<Button>();
        }
        if (GetComponentInChildren<Image>())
        {
            img = GetComponentInChildren<Image>();
        }

        if (GetComponentInChildren<Text>())
        {
            text = GetComponentInChildren<Text>();
        }
        if (GetComponentInChildren<Slider>())
        {
            slider = GetComponentInChildren<Slider>();
        }
        if (argeGo)
        {
            if (argeGo.GetComponentInChildren<Text>())
            {
                argeText = argeGo.GetComponentInChildren<Text>();
            }
            if (argeGo.GetComponentInChildren<Image>())
            {
                argeImg = argeGo.GetComponentInChildren<Image>();
            }
        }
    }

}
