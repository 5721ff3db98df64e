/*
 * Sets up and runs one gameplay level. On Awake it takes a 1-based level number from the inspector
 * test field (editor only) or from PlayerPrefs for the chosen mission, then builds the matching
 * levelsSetting entry: it places the player, spawns enemies, pickables and chaseables, and starts
 * the intro message chain. Humans spawn separately, five seconds later. Kills and pickups reported
 * through OnKillUpdate and OnPickUpdate run CheckLevelComplete, which starts a single completion
 * coroutine. OnUnderstandClick passes the level's time limit to UiManager's static fields.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Inspector data for one human: it spawns at patrolPoints[spawnIndex], and the whole array
    /// becomes its waypoints; entries with isSpawn off are skipped.
    /// </summary>
    [System.Serializable]
    public class HumanInfo
    {
        public string Name;
        public bool isSpawn;
        public GameObject humanPrefab;
        public HState currentState;
        public Transform[] patrolPoints;
        public int spawnIndex;
    }

    /// <summary>
    /// Inspector data for one enemy: it spawns at patrolPoints[spawnIndex], is parented to that
    /// point's parent, and gets the whole array as its waypoints.
    /// </summary>
    [System.Serializable]
    public class EnemyInfo
    {
        public string Name;
        public GameObject EnemyPrefab;
        public EnemyType enemyType;
        public State currentState;
        public Transform[] patrolPoints;
        public int spawnIndex;
    }

    /// <summary>
    /// Instantiated at spawnPoint's position and rotation, and the instance is renamed to Name.
    /// </summary>
    [System.Serializable]
    public class PickableInfo
    {
        public string Name;
        public GameObject pickablePrefab;
        public Transform spawnPoint;
    }

    /// <summary>
    /// The chaseable is an object already in the scene that gets activated, not instantiated.
    /// </summary>
    [System.Serializable]
    public class ChaseableVehicleInfo
    {
        public string Name;
        public GameObject chaseable;
    }

    /// <summary>
    /// Settings for one level; level number N uses the entry at index N-1, as levelStartingMessage
    /// does.
    /// </summary>
    [System.Serializable]
    public class LevelManager
    {
        [Tooltip("Level Name or Number.")]
        public string Name;

        [Tooltip("Player spawn point.")]
        public Transform playerSP;

        [Tooltip("Enemy spawn points.")]
        public Transform[] enemySP;


        [Header("--Cars Info--")]
        [Tooltip("Mark check to spawn cars in level")]
        public bool isSpawnPickable;
        [Tooltip("Spawn Cars in Level")]
        public PickableInfo[] pickables;

        [Header("-- Chaseabel Object Info --")]
        [Tooltip("Mark check to spawn chaseable in level")]
        public bool isSpawnChaseable;
        [Tooltip("Chaseable objects to spawn in level.")]
        public ChaseableVehicleInfo[] chaseableInfo;

        [Header("--Enemies Info--")]
        [Tooltip("Enemy Gameobject or Prefab.")]
        public EnemyInfo[] enemies;
        /// <summary>
        /// The first totalEnemies entries of enemies are spawned, so this must not exceed
        /// enemies.Length.
        /// </summary>
        [Tooltip("Total enemies to spawn.")]
        public int totalEnemies;
        [Tooltip("Total time to complete level.")]
        public float levelTime;
        /// <summary>
        /// Used both as the UI kill total and as the completion threshold in CheckLevelComplete.
        /// </summary>
        [Tooltip("Total enemies to kill.")]
        public int totalKill;

        [Tooltip("Total pickable in level.")]
        public int totalPickable;
    }

    /// <summary>
    /// The title appears at once, and the description is typed out one character at a time.
    /// </summary>
    [System.Serializable]
    public class MessageInfo
    {
        [Tooltip("Level Name or Number.")]
        public string Name;
        [Tooltip("Level starting message title.")]
        public string Title;

        [Tooltip("Level starting message text.")]
        public string Description;
    }

    /// <summary>
    /// Moved to the level's spawn point and activated directly, not instantiated.
    /// </summary>
    [SerializeField] private GameObject playerPrefab;
    [SerializeField] private vThirdPersonCamera playerCamera;

    [SerializeField] private GameObject spawnEffect;

    [Header("---Level Settings---")]
    [SerializeField] private LevelManager[] levelsSetting;
    [Header("-Level Starting Message-")]
    [SerializeField] private MessageInfo[] levelStartingMessage;
    [SerializeField] private GameObject messagePopup;
    [SerializeField] private Text messageTitle;
    [SerializeField] private Text messageDesc;
    /// <summary>
    /// Seconds waited after each typed character; e.g. 0.05 with a 40-character description takes
    /// about 2 seconds.
    /// </summary>
    [SerializeField, Range(0, 5)] private float typingSpeed;
    /// <summary>
    /// Seconds between the title appearing and the description starting to type.
    /// </summary>
    [SerializeField, Range(0, 10)] private float startingWait;

    /// <summary>
    /// 1-based level number; it stays 0 when no level is chosen, and then no level setup runs.
    /// </summary>
    int _currentLevel;
    /// <summary>
    /// Static, so the value survives scene reloads; Awake resets it for each new level.
    /// </summary>
    static int enemiesKilled;
    static int totalPicked;
    /// <summary>
    /// Set when the completion coroutine starts, so the level completes only once.
    /// </summary>
    bool levelCompleted;



    [Header("--- Human Settings ---")]
    [Tooltip("Mark check to spawn Human in level.")]
    public bool isSpawnHuman;
    [Tooltip("Spwan Human in Level Settings.")]
    public HumanInfo[] humanInfo;

    [Header("-- Testing --")]
    [SerializeField] bool IsTesting;
    [SerializeField] int currentLevel;

    [Header("--- UI Settings ---")]
    public UiManager uiManager;

    private string currentText;

    private void Awake()
    {
        // Reset here because a static field keeps its count from the previous play of the scene.
        enemiesKilled = 0;

        // The test level applies only inside the editor, so a build always reads the saved mission
        // level.
        if (IsTesting && Application.isEditor)
        {
            _currentLevel = currentLevel;
        }
        else
        {
            // Only MISSION values 1 or 2 pick a saved level key; any other value leaves
            // _currentLevel at 0.
            if (PlayerPrefs.GetInt("MISSION", 0) == 1)
            {
                _currentLevel = PlayerPrefs.GetInt("M1_LEVEL",0);
            }
            else if (PlayerPrefs.GetInt("MISSION", 0) == 2)
            {
                _currentLevel = PlayerPrefs.GetInt("M2_LEVEL", 0);
            }
        }

        // Only levels 1–10 are built, each from index level-1; e.g. level 3 uses levelsSetting[2].
        // Any other value skips setup, but humans still spawn.
        switch (_currentLevel)
        {
            case 1:
                OnLevelSetup(_currentLevel - 1);
                break;
            case 2:
                OnLevelSetup(_currentLevel - 1);
                break;
            case 3:
                OnLevelSetup(_currentLevel - 1);
                break;
            case 4:
                OnLevelSetup(_currentLevel - 1);
                break;
            case 5:
                OnLevelSetup(_currentLevel - 1);
                break;
            case 6:
                OnLevelSetup(_currentLevel - 1);
                break;
            case 7:
                OnLevelSetup(_currentLevel - 1);
                break;
            case 8:
                OnLevelSetup(_currentLevel - 1);
                break;
            case 9:
                OnLevelSetup(_currentLevel - 1);
                break;
            case 10:
                OnLevelSetup(_currentLevel - 1);
                break;
            default:
                break;
        }

        if (isSpawnHuman)
        {
            StartCoroutine(OnSetupHuman());
        }
    }

    void Start()
    {        
    }


    // Update is called once per frame
    void Update()
    {
    }

    private void OnLevelSetup(int _level)
    {
        // The static total is set first, then the UI is given zero kills for the new level.
        UiManager.totalEnemies = levelsSetting[_level].totalKill;
        uiManager.OnEnemyKill(0);

        playerPrefab.transform.position = levelsSetting[_level].playerSP.position;
        playerPrefab.transform.rotation = levelsSetting[_level].playerSP.rotation;
        playerPrefab.SetActive(true);
        // The message coroutine runs over later frames while the rest of the setup finishes in
        // this call.
        StartCoroutine(OnMessageSetup());

        for (int i = 0; i < levelsSetting[_level].totalEnemies; i++)
        {
            // Spawns at the chosen patrol point with identity rotation, parented to that point's
            // parent.
            GameObject go = Instantiate(levelsSetting[_level].enemies[i].EnemyPrefab,
                                                                  levelsSetting[_level].enemies[i].patrolPoints[levelsSetting[_level].enemies[i].spawnIndex].position,
                                                                  Quaternion.identity,
                                                                  levelsSetting[_level].enemies[i].patrolPoints[levelsSetting[_level].enemies[i].spawnIndex].parent);
            // The prefab must carry an EnemyFSM; it gets its type, then its state, then its
            // waypoints.
            EnemyFSM eFSM = go.GetComponent<EnemyFSM>();
            
            eFSM.OnSetupEnenmyType(levelsSetting[_level].enemies[i].enemyType);
            eFSM.OnSetupState(levelsSetting[_level].enemies[i].currentState);
            eFSM.OnWayPointsSetup(levelsSetting[_level].enemies[i].patrolPoints);
        }

        if (levelsSetting[_level].isSpawnPickable)
        {
            OnSpawnPickables(_level);
        }

        if (levelsSetting[_level].isSpawnChaseable)
        {
            OnSpawnChaseable(_level);
        }
    }

    private void OnSpawnPickables(int _cLevel)
    {
        // Same as i < Length; an empty array spawns nothing.
        for (int i = 0; i <= levelsSetting[_cLevel].pickables.Length - 1; i++)
        {
            GameObject pb = Instantiate(levelsSetting[_cLevel].pickables[i].pickablePrefab,
                                         levelsSetting[_cLevel].pickables[i].spawnPoint.position,
                                         levelsSetting[_cLevel].pickables[i].spawnPoint.rotation);
            pb.name = levelsSetting[_cLevel].pickables[i].Name;
        }
    }

    private void OnSpawnChaseable(int _cLevel)
    {
        for (int i = 0; i <= levelsSetting[_cLevel].chaseableInfo.Length - 1; i++)
        {
            // Activates pre-placed scene objects instead of creating new ones.
            levelsSetting[_cLevel].chaseableInfo[i].chaseable.SetActive(true);
        }
    }

    /// <summary>
    /// Clears both texts, waits 1 second, shows the popup with the title, waits startingWait, then
    /// starts typing the description for the current level.
    /// </summary>
    IEnumerator OnMessageSetup()
    {
        messageTitle.text = string.Empty;
        messageDesc.text = string.Empty;
        yield return new WaitForSeconds(1);
        messagePopup.SetActive(true);
        messageTitle.text = levelStartingMessage[_currentLevel - 1].Title;
        yield return new WaitForSeconds(startingWait);
        StartCoroutine(OnTypeMessage(_currentLevel - 1));
        StopCoroutine(OnMessageSetup());
    }

    /// <summary>
    /// Each step shows the first i+1 characters; e.g. "Go!" shows "G", "Go", then "Go!", with
    /// typingSpeed seconds after each. An empty description leaves the text empty.
    /// </summary>
    IEnumerator OnTypeMessage(int _level)
    {
        currentText = string.Empty;

        for (int i = 0; i < levelStartingMessage[_level].Description.Length; i++)
        {
            currentText = levelStartingMessage[_level].Description.Substring(0, i + 1);
            messageDesc.text = currentText;

            yield return new WaitForSeconds(typingSpeed);
        }

        StopCoroutine(OnTypeMessage(_level));
    }

    /// <summary>
    /// After 5 seconds, spawns each entry marked isSpawn at its spawn point without a parent, then
    /// gives its HumanFSM a state and waypoints.
    /// </summary>
    IEnumerator OnSetupHuman()
    {
        yield return new WaitForSeconds(5);
        for (int i = 0; i < humanInfo.Length; i++)
        {
            
            if (humanInfo[i].isSpawn)
            {
                GameObject go = Instantiate(humanInfo[i].humanPrefab,
                                           humanInfo[i].patrolPoints[humanInfo[i].spawnIndex].position,
                                           Quaternion.identity);
                go.GetComponent<HumanFSM>().SetupState(humanInfo[i].currentState);
                go.GetComponent<HumanFSM>().SetupWayPoints(humanInfo[i].patrolPoints);

            }
        }
    }

    /// <summary>
    /// Counts the kill, updates the UI count, then checks whether the level is complete.
    /// </summary>
    public void OnKillUpdate()
    {
        enemiesKilled++;
        uiManager.OnEnemyKill(enemiesKilled);

        CheckLevelComplete();
    }

    private void CheckLevelComplete()
    {
        // Kills and picks after the kill target start no second completion.
        if (levelCompleted)
        {
            return;
        }
        // Both branches start the same coroutine, so the level completes once enemiesKilled
        // reaches totalKill, whether or not pickables are on; e.g. with totalKill 5 it completes
        // on the fifth kill.
        if (enemiesKilled >= levelsSetting[_currentLevel - 1].totalKill && levelsSetting[_currentLevel - 1].isSpawnPickable)
        {
            print("All killed...");
            StartCoroutine(OnShowLevelCompleteUI());
        }
        else if(enemiesKilled >= levelsSetting[_currentLevel - 1].totalKill)
        {
            StartCoroutine(OnShowLevelCompleteUI());
        }
    }

    /// <summary>
    /// Counts a pickup and runs the same completion check as a kill.
    /// </summary>
    public void OnPickUpdate()
    {
        totalPicked++;
        CheckLevelComplete();
    }

    IEnumerator OnShowLevelCompleteUI()
    {
        // Set before the 5-second wait, so kills or pickups during the wait cannot start a second
        // completion.
        levelCompleted = true;
        yield return new WaitForSeconds(5f);
        uiManager.OnMissionCompleted();
        StopCoroutine(OnShowLevelCompleteUI());
    }

    public void OnUnderstandClick()
    {
        // Requires a level of 1 or higher; it copies that level's time limit into
        // UiManager.timeLeft and sets UiManager.IsStart.
        UiManager.timeLeft = levelsSetting[_currentLevel - 1].levelTime;
        UiManager.IsStart = true;
    }

}
