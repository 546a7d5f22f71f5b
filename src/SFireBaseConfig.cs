/*
 * An editor-created settings asset holding the database address and service account details.
 * SFireBaseDataBase loads it from Resources during initialization.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Configs/Create FireBase Config")]
public class SFireBaseConfig : ScriptableObject
{
    public string bundleName = string.Empty;
    public string databaseURL = "https://slots-game-db.example";
    public string appP12 = string.Empty;
    public string serviewAccoutID = string.Empty;
    public string p12Password = string.Empty;
}
