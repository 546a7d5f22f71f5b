using UnityEngine;

/// <summary>
/// Placeholder component for Level 07 cards.
/// </summary>
public class Card07 : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
