/*
 * Shows a one-shot animation object by reusing it or cloning the prefab, placing it, and toggling
 * it off and on so its OnEnable-driven effects start again.
 */
using UnityEngine;

public class AnmTools
{
	public static void PlayGameObjectAnm(GameObject anmPrefab,GameObject anmGo,Transform parent=null)
    {
        if (anmGo == null)
        {
            // The clone is not handed back, so a caller that passes null gets a new clone on every
            // call.
            anmGo = GameObject.Instantiate(anmPrefab);
            if (parent != null)
            {
                anmGo.transform.SetParent(parent);
            }
        }
        anmGo.transform.localPosition = Vector3.zero;
        anmGo.SetActive(false);
        anmGo.SetActive(true);
    }

    public static void PlayGameObjectAnm(GameObject anmPrefab, GameObject anmGo,Vector3 worldPositin)
    {
        if (anmGo == null)
        {
            anmGo = GameObject.Instantiate(anmPrefab);
        }
        anmGo.transform.position = worldPositin;
        anmGo.SetActive(false);
        anmGo.SetActive(true);
    }
}
