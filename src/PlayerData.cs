/*
 * Lazily created singleton that caches player profile values stored in PlayerPrefs. Each property
 * loads its key on first read and writes it back when set. A field at its sentinel value means it
 * has not been loaded yet: 0 for the ID, -1 for the other ints, empty for the name and null for
 * the sprite. Setting the logo index also reloads the cached sprite and broadcasts the new index
 * through Messenger, which is how an open form learns of the change.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerData
{
    private static PlayerData _instance;

    public static PlayerData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlayerData();
            }
            return _instance;
        }
    }

    private int playerID;
    public int PlayerID
    {
        get
        {
            // A stored ID of 0 counts as none, so the first read draws one from 1000000 up to but
            // not including 5000000 and saves it; after that the ID stays fixed.
            if (playerID == 0)
            {
                playerID = PlayerPrefs.GetInt("PlayerData_PlayerID", 0);
                if (playerID == 0)
                {
                    playerID = Random.Range(1000000, 5000000);
                    PlayerPrefs.SetInt("PlayerData_PlayerID", playerID);
                }
            }
            return playerID;
        }
    }

    private int vipLevel = -1;
    public int VipLevel
    {
        get
        {
            // A missing key reads as 0, so -1 only marks that the key has not been read yet.
            if (vipLevel == -1)
            {
                vipLevel = PlayerPrefs.GetInt("PlayerData_VipLevel", 0);
            }
            return vipLevel;
        }
        set
        {
            vipLevel = value;
            PlayerPrefs.SetInt("PlayerData_VipLevel", vipLevel);
        }
    }

    private int vipExp = -1;
    public int VipExp
    {

        get
        {
            if (vipExp == -1)
            {
                vipExp = PlayerPrefs.GetInt("PlayerData_VipExp", 0);
            }
            return vipExp;
        }
        set
        {
            vipExp = value;
            PlayerPrefs.SetInt("PlayerData_VipExp", vipExp);
        }
    }

    private int playerLogoIndex = -1;
    public const string playerLogoIndexStr = "playerLogoIndexStr";
    public int PlayerLogoIndex
    {
        get
        {
            if (playerLogoIndex == -1)
            {
                playerLogoIndex = PlayerPrefs.GetInt("PlayerData_PlayerLogoIndex", 0);
            }
            return playerLogoIndex;
        }
        set
        {
            playerLogoIndex = value;
            PlayerPrefs.SetInt("PlayerData_PlayerLogoIndex", playerLogoIndex);
            playerLogoSpi = Resources.Load<Sprite>("04Img/PlayerLogo/" + playerLogoIndex);
            // When no sprite exists for this index, sprite 0 is used instead, so a bad index still
            // shows an image.
            if (playerLogoSpi == null) playerLogoSpi = Resources.Load<Sprite>("04Img/PlayerLogo/" + 0);
            // The broadcast comes after the sprite is replaced, so a listener that reads
            // PlayerLogoSpi gets the new image.
            Messenger.Broadcast(playerLogoIndexStr, playerLogoIndex);
        }
    }

    private int playerTitleID = -1;
    public int PlayerTitleID
    {
        get
        {
            if (playerTitleID == -1)
            {
                playerTitleID = PlayerPrefs.GetInt("PlayerData_PlayerTitleID", 0);
            }
            return playerTitleID;
        }
        set
        {
            playerTitleID = value;
            PlayerPrefs.SetInt("PlayerData_PlayerTitleID", value);
        }
    }

    private string playerName = string.Empty;
    public string PlayerName
    {
        get
        {
            // The default name is built from the ID, so ID 1234567 gives "player1234567". An empty
            // cached name is looked up again on each read.
            if (playerName == string.Empty)
            {
                playerName = PlayerPrefs.GetString("PlayerData_PlayerName", "player" + Instance.PlayerID);
            }
            return playerName;
        }
        set
        {
            playerName = value;
            PlayerPrefs.SetString("PlayerData_PlayerName", value);

        }
    }

    Sprite playerLogoSpi ;
    public Sprite PlayerLogoSpi
    {
        get
        {
            // Loaded from the current index on first access. Unlike the setter, this path does not
            // fall back to sprite 0.
            if(playerLogoSpi==null)playerLogoSpi = Resources.Load<Sprite>("04Img/PlayerLogo/" + PlayerLogoIndex);
            return playerLogoSpi;
        }
    }

    /// <summary>
    /// Runs as a coroutine, but the sprite is assigned before its single yield. A missing sprite
    /// falls back to index 0.
    /// </summary>
    public static System.Collections.IEnumerator LoadImg(Image img, int index = 0)
    {
        img.sprite = Resources.Load<Sprite>("04Img/PlayerLogo/" + index);
        if (img.sprite == null) img.sprite = Resources.Load<Sprite>("04Img/PlayerLogo/" + 0);
        yield return null;
    }

    /// <summary>
    /// Returns null when no sprite exists for the index. UIChooseLogoForm relies on this to know
    /// where to stop building its list.
    /// </summary>
    public static Sprite LoadSpi(int index)
    {
        return Resources.Load<Sprite>("04Img/PlayerLogo/" + index);
    }
}
