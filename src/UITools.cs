using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Extension methods that attach one callback to many buttons, passing it the AArge found on
/// whichever button was clicked.
/// </summary>
public static class UITools
{
    /// <summary>
    /// 给父类GameObject下所有的button 添加监听，回传不义名称的 AArge 脚本 
    /// </summary>
    /// <param name="go">GameObject 父类</param>
    /// <param name="act">回调事件</param>
    public static void ButtonsAddListener(this GameObject go, UnityAction<AArge> act)
    {
        // Only active buttons are collected, and only at call time, so buttons added later get no
        // listener. A button without an AArge does nothing when clicked.
        Button[] btns = go.GetComponentsInChildren<Button>();



        int num = btns.Length;
        for (int i = 0; i < num; i++)
        {
            // Copied on each pass so each closure reads its own button rather than the final i.
            int index = i;
            btns[index].onClick.AddListener(delegate ()
            {

                if (btns[index].GetComponent<AArge>())
                {
                    act(btns[index].GetComponent<AArge>());
                }

            });
        }
    }
    public static void ButtonsAddListener(this Button[] btns, UnityAction<AArge> act)
    {



        int num = btns.Length;
        for (int i = 0; i < num; i++)
        {
            int index = i;
            // The closures index into the caller's array, so replacing its elements later changes
            // which button's AArge is read.
            btns[index].onClick.AddListener(delegate ()
            {

                if (btns[index].GetComponent<AArge>())
                {
                    act(btns[index].GetComponent<AArge>());
                }

            });
        }
    }

}
