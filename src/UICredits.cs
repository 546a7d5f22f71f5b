/*
 * Marks a UI element as showing total or win credits through myType, which is set in the
 * Inspector. OnEnable switches on myType each time the object is enabled.
 */
using UnityEngine;

public class UICredits : MonoBehaviour {
    public enum UIType
    {
        TotalCredits,WinCredits
    };
    public UIType myType;

    void Start()
    {

    }

    void OnEnable()
    {
        switch (myType)
        {
            case UIType.TotalCredits:
            {
                
                return;
            }
            case UIType.WinCredits:
            {
   
                return;
            }
        }
    }


    void ChooseType()
    {
        
    }

    void ShowTotalCredits()
    {
        
    }
  
  

}
