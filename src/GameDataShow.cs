/*
 * Binds UI Text components to values that change over time. Each method writes the current value
 * once, then registers a Messenger listener that rewrites or animates the text on every later
 * broadcast. Animation goes through an AnmTextUI component, which is added when missing and set to
 * the n2 format.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameDataShow
{
    public GameDataShow() {
    }

    /// <summary>
    /// 全局显示总金额
    /// </summary>
    public static void ShowTotalCredits(Text text, bool isAnm = false, float anmTime = 1) {
        if (isAnm) {
            if (text.GetComponent<AnmTextUI>() == null) {
                text.gameObject.AddComponent<AnmTextUI>();
                text.GetComponent<AnmTextUI>().myStrType = AnmTextUI.StringType.n2;
            }
            // The first animation counts up from 0 to the current balance.
            text.GetComponent<AnmTextUI>().DoDeltaChange(GameData.gameData.TotalCredits, 0, anmTime);
        } else {
            text.text = GameData.gameData.TotalCredits.ToString("n2");
        }
        // A listener is added on every call and never removed here, so two calls for the same text
        // register two handlers. In animated mode it reads the balance from GameData rather than
        // using the broadcast's new value.
        Messenger.AddListener<float, float>(GameData.totalCreditsStr, (oldValue, value) => {
            if (isAnm) {
                text.GetComponent<AnmTextUI>().DoDeltaChange(GameData.gameData.TotalCredits, oldValue, anmTime);
            } else {
                text.text = value.ToString("n2");
            }
        });
    }

    public static void ShowTotalCreditsWithTime(Text text, float time, float startValue) {

    }

    /// <summary>
    /// 全局显示当前等级经验
    /// </summary>
    public static void ShowCurExpText(Text text, bool isAnm = false, float anmTime = 1) {

    }

    /// <summary>
    /// Works like ShowTotalCredits, but for any key that broadcasts an (old, new) float pair, with
    /// initValue as the first displayed value.
    /// </summary>
    public static void ShowComFloatText(string mess, Text text, float initValue, bool isAnm = false, float anmTime = 1) {
        if (isAnm) {
            if (text.GetComponent<AnmTextUI>() == null) {
                text.gameObject.AddComponent<AnmTextUI>();
                text.GetComponent<AnmTextUI>().myStrType = AnmTextUI.StringType.n2;
            }
            text.GetComponent<AnmTextUI>().DoDeltaChange(initValue, 0, anmTime);
        } else {
            text.text = initValue.ToString("n2");
        }
        Messenger.AddListener<float, float>(mess, (oldValue, value) => {
            if (isAnm) {
                text.GetComponent<AnmTextUI>().DoDeltaChange(value, oldValue, anmTime);
            } else {
                text.text = value.ToString("n2");
            }
        });
    }
}
