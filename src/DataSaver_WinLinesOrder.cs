/*
 * A Unity component that publishes itself through the static instance in Awake. On Start it
 * rebuilds winLines from the inspector-edited lineOrders, copying the first eight indices of each
 * list into a new OneLine.
 */
using System.Collections.Generic;
using UnityEngine;


public class DataSaver_WinLinesOrder : MonoBehaviour
{
    public static DataSaver_WinLinesOrder instance;


    public int maxRow = 3;
    public int maxLine = 30;

    public List<OneLineList> lineOrders = new List<OneLineList>();//中奖线列表;
     public List<OneLine> winLines = new List<OneLine>();

    void Awake()
    {
        instance = this;


    }

    void Start()
    {
   

        SetLines();

    }
    void SetLines()
    {
        // Clearing first means a repeated call rebuilds the list instead of appending a second
        // copy of every line.
        winLines.Clear();
        foreach (OneLineList lineList in lineOrders)
        {
            OneLine line = new OneLine();
            // Each alineList needs at least eight entries, or the indexer throws
            // ArgumentOutOfRangeException.
            for (int i = 0; i < 8; i++)
            {
                line.lineOrder[i] = lineList.alineList[i];
            }
            winLines.Add(line);
        }
        Debug.Log("中奖线数量" + winLines.Count);
    }
}

[System.Serializable]
public class OneLineList
{
    public List<int> alineList = new List<int>() ;//单挑中奖线列表
}
