using UnityEngine;

/// <summary>
/// MoveRandom has an empty body, so calling it does nothing.
/// </summary>
public class AnmMoveRandom : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    
    public void MoveRandom()
    {
        
    }
}
