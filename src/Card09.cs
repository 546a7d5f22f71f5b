using UnityEngine;

/// <summary>
/// Per-card component for this level; Start and Update do nothing.
/// </summary>
public class Card09 : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
