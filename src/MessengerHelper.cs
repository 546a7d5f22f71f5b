/*
 * Survives scene loads and calls Messenger.Cleanup once its GameObject is destroyed.
 */
using UnityEngine;
using System.Reflection.Emit;

public sealed class MessengerHelper : MonoBehaviour
{
	void Awake( )
	{
		DontDestroyOnLoad( gameObject );
	}

	public void OnDisable()
	{
	}
	
	public void OnDestroy()
	{
		Messenger.Cleanup();
	}
}
