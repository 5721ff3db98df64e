/*
 * Runs the main menu as a set of panels in menuProperties.menus, turned on and off by index, with
 * currentMenu naming the visible panel so the back button knows where to return. The back label
 * shows exitText on the main panel and backText elsewhere. Picking a mission stores MISSION,
 * picking a level stores M1_LEVEL or M2_LEVEL, and then the GamePlay scene loads asynchronously;
 * these are the keys GameController reads. The music and sound toggles are saved as strings and
 * restored on start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    /// <summary>
    /// By their use here, panel indices are 0 main, 1 settings, 2 mission select, 3 and 4 the level
    /// lists of missions 1 and 2, 5 loading, and 7 the exit prompt.
    /// </summary>
    [System.Serializable]
    public class MenuProperties
    {
        public GameObject[] menus;
        public string backText = "BACK";
        public string exitText = "EXIT";

        public Text backBtnText;
        public Slider loadingSlider;
    }

    [SerializeField] private MenuProperties menuProperties;
    /// <summary>
    /// One of "Main", "Setting", "Mission", "M1Level" or "M2Level".
    /// </summary>
    string currentMenu;

    public AudioManager audioManager;

    public Slider musicSlider, soundSlider;
    public Toggle musicToggle, soundToggle;

    [SerializeField] ShareManager shareManager;

    private void Start()
    {
        StartInit();

        // "true" only on the first start, when the key is absent; every later start stores
        // "false".
        if (!PlayerPrefs.HasKey("AdsFreeSession"))
        {
            PlayerPrefs.SetString("AdsFreeSession", "true");
            print("firstSesionCompletedfalse");
        }
        else
        {
            PlayerPrefs.SetString("AdsFreeSession", "false");
            print("firstSesionCompletedtrue");
        }
        // Ads calls are skipped when no AdsManager instance exists.
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.ShowBanner();
        }


        audioManager.Stop("GamePlay");
        audioManager.Play("MainMenu");

        shareManager = GameObject.FindObjectOfType<ShareManager>();
    }

    /// <summary>
    /// From Main it opens the exit prompt and keeps currentMenu unchanged. Settings and mission
    /// select go back to Main, and the level lists go back to mission select.
    /// </summary>
    public void OnBackClick()
    {
        ClickSound();
        switch (currentMenu)
        {
            case "Main":
                OnLoadMenu(7);
                if (AdsManager.Instance != null)
                {
                    AdsManager.Instance.OnExitScreen();
                    AdsManager.Instance.SetEvent("Exit Screen");
                }
                
                break;

            case "Setting":

                // Returns to Main even when settings were opened from a mission or level panel.
                OnLoadMenu(0);
                OnUnloadMenu(1);
                currentMenu = "Main";
                menuProperties.backBtnText.text = menuProperties.exitText;
                break;

            case "Mission":

                OnLoadMenu(0);
                OnUnloadMenu(2);
                currentMenu = "Main";
                menuProperties.backBtnText.text = menuProperties.exitText;
                break;

            case "M1Level":

                OnLoadMenu(2);
                OnUnloadMenu(3);
                currentMenu = "Mission";
                menuProperties.backBtnText.text = menuProperties.backText;
                break;

            case "M2Level":

                OnLoadMenu(2);
                OnUnloadMenu(4);
                currentMenu = "Mission";
                menuProperties.backBtnText.text = menuProperties.backText;
                break;

            default:
                break;
        }
    }

    public void OnExitYes()
    {
        ClickSound();
        Application.Quit();
    }

    public void OnExitNo()
    {
        ClickSound();
        menuProperties.menus[7].SetActive(false);
    }

    public void OnPlayClick()
    {
        ClickSound();
        OnLoadMenu(2);
        OnUnloadMenu(0);
        currentMenu = "Mission";
        menuProperties.backBtnText.text = menuProperties.backText;
    }   

    public void OnSettingClick()
    {
        print("Setting click...");
        ClickSound();
        // Hides whichever panel is current before opening settings.
        switch (currentMenu)
        {
            case "Main":
                OnUnloadMenu(0);
                
                break;

            case "Mission":
                OnUnloadMenu(2);

                break;

            case "M1Level":
                OnUnloadMenu(3);

                break;

            case "M2Level":
                OnUnloadMenu(4);

                break;
        }

        // Skips reopening when settings are already showing.
        if (!currentMenu.Equals("Setting"))
        {
            OnLoadMenu(1);
            currentMenu = "Setting";

            menuProperties.backBtnText.text = menuProperties.backText;
        }
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.OnSettingsScreen();
            AdsManager.Instance.SetEvent("Setting Screen");
        }
    }

    public void OnShareClick()
    {
        ClickSound();
        gameObject.GetComponent<ShareManager>().OnShareClicked();
    }

    public void OnMoreGamesClick()
    {
        ClickSound();
    }

    public void OnRateGameClick()
    {
        ClickSound();
          Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void OnSettingBack()
    {
        menuProperties.menus[1].SetActive(false);
    }

    public void OnMusicChange()
    {
        // Stored as bool.ToString(), i.e. "True" or "False", which Convert.ToBoolean in StartInit
        // reads back.
        PlayerPrefs.SetString("MUSIC_VOL", musicToggle.isOn.ToString());

        if (musicToggle.isOn)
        {
            audioManager.PlayBG("MainMenu");
        }
        else
        {
            audioManager.Stop("MainMenu");
        }
    }
    public void OnSoundChange()
    {
        PlayerPrefs.SetString("SOUND_VOL", soundToggle.isOn.ToString());
    }

    /// <summary>
    /// The back label keeps backText, as set when mission select opened.
    /// </summary>
    public void OnMission1_Clicked()
    {
        ClickSound();
        currentMenu = "M1Level";
        PlayerPrefs.SetInt("MISSION", 1);        
        OnUnloadMenu(2);
        OnLoadMenu(3);
    }

    public void OnMission2_Clicked()
    {
        ClickSound();
        currentMenu = "M2Level";
        PlayerPrefs.SetInt("MISSION", 2);
        OnUnloadMenu(2);
        OnLoadMenu(4);
    }

    /// <summary>
    /// Shows the loading panel, hides the level list and panel 6, saves the level for
    /// GameController, hides the banner and starts the scene load.
    /// </summary>
    public void LoadLevelM1(int _level)
    {
        ClickSound();
        OnLoadMenu(5);
        OnUnloadMenu(3);
        OnUnloadMenu(6);
        PlayerPrefs.SetInt("M1_LEVEL", _level);
        OnUnloadMenu(6);
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.HideBanner();
        }
        StartCoroutine(OnLoadGamePlay());
    }

    public void OnLoadLevelM2(int _level)
    {
        ClickSound();
        PlayerPrefs.SetInt("M2_LEVEL", _level);
        OnLoadMenu(5);
        OnUnloadMenu(4);
        OnUnloadMenu(6);
        if (AdsManager.Instance != null)
        {
            AdsManager.Instance.HideBanner();
        }
        StartCoroutine(OnLoadGamePlay());
    }

    /// <summary>
    /// Loads the game scene and shows its progress on the loading slider until it is done.
    /// </summary>
    IEnumerator OnLoadGamePlay()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync("GamePlay");
        while (!operation.isDone)
        {
            // Progress runs from 0 toward 1 and is copied to the slider each frame until loading
            // is done.
            menuProperties.loadingSlider.value = operation.progress;
            yield return null;
        }
    }

    private void ClickSound()
    {
        audioManager.Play("Click");
    }

    private void OnLoadMenu(int _index)
    {
        menuProperties.menus[_index].SetActive(true);
    }

    private void OnUnloadMenu(int _index)
    {
        menuProperties.menus[_index].SetActive(false);
    }

    private void StartInit()
    {
        print("Start init show main UI");
        menuProperties.menus[0].SetActive(true);
        currentMenu = "Main";
        print("Main menu show...");
        menuProperties.backBtnText.text = menuProperties.exitText;

        // The default "true" means both toggles start on when nothing has been saved yet.
        musicToggle.isOn = System.Convert.ToBoolean( PlayerPrefs.GetString("MUSIC_VOL","true"));
        soundToggle.isOn = System.Convert.ToBoolean(PlayerPrefs.GetString("SOUND_VOL", "true"));
    }
}
