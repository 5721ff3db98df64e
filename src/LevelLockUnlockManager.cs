/*
 * Keeps one "UnLocked" PlayerPrefs counter, starting at 1, that both missions share. Awake hides
 * the lock overlay on every level below that count. SetLevelUnlock raises the count by one only
 * when the level just played in the current mission equals it.
 */
using UnityEngine;

public class LevelLockUnlockManager : MonoBehaviour
{
    [System.Serializable]
    public class LockLevelInfo
    {
        public string Name;
        public GameObject locked;
    }

    [SerializeField] private LockLevelInfo[] _levelLockInfo;

    // Use this for initialization
    void Awake()
    {

        int levelUnlock = GetLevelUnlock();

        // E.g. UnLocked 3 hides the locks on entries 0 and 1; a value of 1 hides none.
        for (int i=0; i < levelUnlock - 1; i++)
        {
            _levelLockInfo[i].locked.SetActive(false);
        }
    }

    public static void SetLevelUnlock()
    {
        if (PlayerPrefs.GetInt("MISSION", 0) == 1)
        {
            // E.g. finishing level 2 with UnLocked 2 raises it to 3; replaying level 1 changes
            // nothing.
            if (PlayerPrefs.GetInt("M1_LEVEL") == PlayerPrefs.GetInt("UnLocked"))
            {
                PlayerPrefs.SetInt("UnLocked", PlayerPrefs.GetInt("UnLocked", 1) + 1);
            }

        }
        else if (PlayerPrefs.GetInt("MISSION", 0) == 2)
        {
            if (PlayerPrefs.GetInt("M2_LEVEL") == PlayerPrefs.GetInt("UnLocked"))
            {
                PlayerPrefs.SetInt("UnLocked", PlayerPrefs.GetInt("UnLocked", 1) + 1);
            }

        }
    }

    public int GetLevelUnlock()
    {
        // The first call creates the key with 1.
        if (!PlayerPrefs.HasKey("UnLocked"))
        {
            print("set Unlock  value...");
            PlayerPrefs.SetInt("UnLocked", 1);
        }
      
        return PlayerPrefs.GetInt("UnLocked", 1);
    }
}
