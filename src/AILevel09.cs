using UnityEngine;

/// <summary>
/// Holds this level's AI settings as public fields, which Unity serializes for the Inspector.
/// </summary>
public class AILevel09 : MonoBehaviour {

    public int aiPlayTimes;

    public float aiZuqiuScore;
    public float aiLanqiuScore;
    public float aiGanlanqiuScore;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void AIInit()
    {

    }

    public void AIPlay()
    {

    }

    public void AIStopPlay()
    {

    }

    public void AIReset()
    {

    }
}
