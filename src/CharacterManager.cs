/*
 * Holds the signed-in account and per-character stats in a scene singleton, plus serializable data
 * types for the account, character attributes and upgrade costs. SetAccountInfo replaces both the
 * account and the attribute array, and the other statics then read or change that shared state.
 * Apart from GetAccountInfo, the static methods assume Instance exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterManager : MonoBehaviour {

    static CharacterManager Instance;

    public CharacterAttribute[] characterAttribute;
    public CharacterUpgradeStatus[] upgradeStatus;

    public int[] level;

    public AccountInfo info;

    void Awake() {
        if(Instance == null)
            Instance = this;
        else
            Debug.LogError("Charactermanager already have a Instace!");
    }

    void OnDestroy()
    {
        if(Instance == this)
            Instance = null;
    }

    public static AccountInfo GetAccountInfo() {

        // This is the only accessor that tolerates a missing manager, returning null instead of
        // throwing.
        if(Instance != null)
            return Instance.info;
        return null;
    }

    public static void InitForGuest() {
        Instance.characterAttribute[0].Init();
    }

    /// <summary>
    /// Returns the index of the first threshold in level that is at least the account's exp, with
    /// index 0 reported as 1. For example, level {0,100,300} with exp 150 gives 2, exp 0 gives 1,
    /// and an exp above every entry gives 200.
    /// </summary>
    public static int GetLevel() {

        for(int i = 0 ; i < Instance.level.Length ; i ++) {
            if(Instance.level[i] >= Instance.info.exp) {
                if(i == 0) {
                    return 1;
                }
                else
                    return i;
            }
        }

        return 200;
    }

    public static void SetAccountInfo( AccountInfo account ){
        Debug.Log("갱신");
        Instance.info = account;
        // ToArray makes a new array, so later changes to the account's list do not change this
        // array, though both hold the same CharacterAttribute objects.
        Instance.characterAttribute = account.characters.ToArray();
    }

    public static void SetAttribute()
    {
        Instance.characterAttribute[0].shield+=1;
    }

    public static CharacterAttribute GetCharacterAttribute(int index) {
        return Instance.characterAttribute[index];
    }

    public static CharacterUpgradeStatus GetCharacterUpgradeStatus(int index) {
        // Indices 0 and 1 both map to entry 0, and any index n above 1 maps to entry n-1; for
        // example, index 3 reads upgradeStatus[2].
        if(index == 0)
            index = 0;
        else
            index--;
        return Instance.upgradeStatus[index];
    }
}

[System.Serializable]
public class AccountInfoAndRankers { 
	
	public AccountInfo account;
	public System.Collections.Hashtable rankers = new System.Collections.Hashtable();
}

[System.Serializable]
public class AccountInfo {

    public string faceBookId;

    public long exp;
    public long money;
    public long coin;
    public long levelUpReward;
    public int inviteCount;

    public long record;
    public int recordCharecter;

    public string server_status;

    public string LastLoginTime;

    public bool givedTodayScreenshot;
    public bool givedTodayBonus;

    public List<string> inviteFreinds;

    public List<CharacterAttribute> characters;

    public string feedImageURL;
    public string feedLinkURL;
    public string androidURL;
    public string iosURL;
    public bool writeReview;
}

[System.Serializable]
public class CharacterAttribute {

    public int character_id;
    public bool locked;

    /// <summary>
    /// Stats start at 1, the same values Init restores.
    /// </summary>
    public int energy = 1;
    public int magnetic = 1;
    public int shield = 1;
    public int speed = 1;

    public void Init() {
        character_id = 0;
        locked = false;
        energy = 1;
        magnetic = 1;
        shield = 1;
        speed = 1;
    }
}

[System.Serializable]
public class CharacterUpgradeStatus {

    public float energy;
    public int energy_coin;

    public float magnet;
    public int magnet_coin;

    public float defence;
    public int defence_coin;

    public float speed;
    public int speed_coin;
}
