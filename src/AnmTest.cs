using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start only declares a local Image and does nothing at runtime.
/// </summary>
public class AnmTest : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Image ii;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
