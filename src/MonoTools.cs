using UnityEngine;

public class MonoTools : MonoBehaviour
{
    public static MonoTools instance;

    void Awake()
    {
        // The most recently awakened MonoTools becomes the shared instance.
        instance = this;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
}
