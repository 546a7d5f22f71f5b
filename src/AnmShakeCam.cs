using UnityEngine;

/// <summary>
/// Has only empty Start and Update, so attaching it has no effect.
/// </summary>
public class AnmShakeCam : MonoBehaviour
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
