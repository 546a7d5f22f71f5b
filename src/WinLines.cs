/*
 * Supplies pay-line definitions: on Start, InitWinLines fills allWinLines with the first
 * winLineNum lines from a fixed table of twelve. Awake sets the static instance first.
 */
using UnityEngine;
using System.Collections.Generic;

public class WinLines : MonoBehaviour
{
    public static WinLines instance;

    public enum WinLineNum
    {
        /// <summary>
        /// Each value is the line count itself and is cast directly to an int in InitWinLines.
        /// </summary>
        Line_1 = 1,
        Line_9 = 9,
        Line_15 = 15,
        Line_20 = 20,
        Line_27 = 27,
        Line_30 = 30,
        Line_42 = 42,
    }

    public WinLineNum winLineNum = WinLineNum.Line_1;
    public List<OneLine> allWinLines = new List<OneLine>();

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        InitWinLines();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void InitWinLines()
    {
        // Clearing first means repeated calls replace the lines rather than adding to them.
        allWinLines.Clear();
        allWinLines.AddRange(LoadLineData((int)winLineNum));
    }

    List<OneLine> LoadLineData(int lineCount)
    {
        List<OneLine> loadLines = new List<OneLine>();
        // Each array fills OneLine.lineOrder; from index 1 on it gives the row for each group, so
        // {4,1,2,3,2,1,2,3} visits rows 1,2,3,2,1,2,3 in groups 1 to 7.
        loadLines.Add(new OneLine(new int[]{ 1,1,1,1,1, 1,1,1 }));
        loadLines.Add(new OneLine(new int[]{ 2,2,2,2,2, 2,2,2 }));
        loadLines.Add(new OneLine(new int[]{ 3,3,3,3,3, 3,3,3 }));
        loadLines.Add(new OneLine(new int[]{ 4,1,2,3,2, 1,2,3 }));
        loadLines.Add(new OneLine(new int[]{ 5,2,3,1,3, 2,3,1 }));
        loadLines.Add(new OneLine(new int[]{ 6,3,1,2,1, 3,1,2 }));
        loadLines.Add(new OneLine(new int[]{ 7,1,1,2,2 ,2,2,2 }));
        loadLines.Add(new OneLine(new int[]{ 8,1,1,3,3, 3,3,3 }));
        loadLines.Add(new OneLine(new int[]{ 8,1,2,2,2, 1,3,3 }));
        loadLines.Add(new OneLine(new int[]{ 8,2,1,3,3, 3,3,3 }));
        loadLines.Add(new OneLine(new int[]{ 8,3,1,3,3, 3,3,3 }));
        loadLines.Add(new OneLine(new int[]{ 8,3,1,2,3, 3,3,3 }));
        // Only the configured number of lines is used, at most the twelve written here.
        return loadLines.GetRange(0, Mathf.Min(lineCount, loadLines.Count));
    }
}
