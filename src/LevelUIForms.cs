/*
 * Opens the free-spin combination form whenever LevelCTL enters the FreeSpinComb state, loading
 * the prefab under UIComForms and passing LevelCTL's ASpinStart.
 */
using UnityEngine;

public class LevelUIForms : MonoBehaviour {

    public static LevelUIForms instance;

    private void Awake()
    {
        instance = this;
    }
    void Start () {
        LevelCTL.ListenStateType(LevelCTL.LevelStateType.FreeSpinComb, ShowFreeSpinCombForm);
    }
    void Update () {
		
	}

    public void ShowFreeSpinCombForm(){
        LoadPrefab.LoadUI<MoreFreeSpinsForm>("FreeSpinComb", UIComForms.instance.transform).ShowForm(LevelCTL.instance.ASpinStart);
    }

}
