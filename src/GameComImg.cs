using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the level icon sprites. Other scripts reach it through the static instance set in Awake.
/// </summary>
public class GameComImg : MonoBehaviour {

    public static GameComImg instance;
    public List<Sprite> levelIcons = new List<Sprite>();

    private void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// The list is indexed by the enum's numeric value. Level01 is 1, so element 0 is never
    /// returned and the list needs at least 21 entries to cover Level20.
    /// </summary>
    public Sprite LoadLevelIcon(SceneEnum.SceneIndex idx) {
        int index = (int)idx;
        return levelIcons[index];
    }
}
