/*
 * Drives the game's registered scenes with no renderer and checks what a player would see. Each
 * test gets a fresh console capture, so log lines such as "♪ name", ads calls and opened URLs can
 * be counted. PlayerPrefs is emptied before each test, so stored toggles, levels and unlocks from
 * earlier runs don't leak in. Tests load a scene, act through menu handlers, Program.Touch or
 * direct component calls, advance time with Engine.Run, then assert on found objects, UI text and
 * stored prefs. Parallel runs are off because the console, the prefs file and the scene are shared
 * static state.
 */
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of the list in DESIGN.md, through the scenes the program builds, then the rules they rest on.</summary>
public class JobTests
{
    /// <summary>
    /// Count searches everything written here since this test's constructor ran.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        System.Console.SetOut(output);
        // Must come before any Load, because MainMenu reads its toggles and GamePlay reads its
        // mission and level from prefs.
        PlayerPrefs.DeleteAll();
        // SceneManager.LoadScene indexes its builder dictionary, so a scene must be registered
        // before Load or it throws.
        Program.Register();
    }

    static void Load(string _scene)
    {
        SceneManager.LoadScene(_scene);
        // Zero seconds adds no time, so the delays asserted later (briefing near 1 s, civilians
        // near 5 s) count from the load.
        Engine.Run(0);
    }

    /// <summary>Opens the game on the level that the menu stores for that mission.</summary>
    static void Play(int _mission, int _level)
    {
        PlayerPrefs.SetInt("MISSION", _mission);
        // Any mission other than 1 uses M2_LEVEL, so Play(2, 2) stores MISSION=2 and M2_LEVEL=2.
        PlayerPrefs.SetInt(_mission == 1 ? "M1_LEVEL" : "M2_LEVEL", _level);
        Load("GamePlay");
    }

    static GameObject Find(string _name) => GameObject.Find(_name);
    /// <summary>
    /// Tests use the null from a missing name as proof that a panel or enemy is gone.
    /// </summary>
    static T Get<T>(string _name) => Find(_name).GetComponent<T>();
    static string TextOf(string _name) => Get<Text>(_name).text;
    static MainMenuManager Menu => Get<MainMenuManager>("MenuManager");
    static void Punch(string _enemy) => Program.Touch(Find("RightHand"), Find(_enemy), true);
    /// <summary>
    /// Split yields one more part than there are matches, so "a x a" split on "a" gives 3 parts, a
    /// count of 2; matches are substrings anywhere, not whole lines.
    /// </summary>
    int Count(string _line) => output.ToString().Split(_line).Length - 1;

    [Fact]
    public void MenuStart_ShowsMainMenuWithStoredTogglesBannerAndMusic()
    {
        // No MUSIC_VOL key is stored, so the music toggle is expected on by default while sound
        // reads the stored "False".
        PlayerPrefs.SetString("SOUND_VOL", "False");
        Load("MainMenu");
        Assert.NotNull(Find("MainPanel"));
        Assert.Equal("EXIT", TextOf("BackButtonText"));
        Assert.True(Menu.musicToggle.isOn);
        Assert.False(Menu.soundToggle.isOn);
        Assert.Equal("true", PlayerPrefs.GetString("AdsFreeSession"));
        Assert.Equal(1, Count("ads: show banner"));
        Assert.Equal(1, Count("♪ MainMenu"));
    }

    [Fact]
    public void MenuNavigation_StepsBackOneScreenAtATimeThenAsksBeforeQuitting()
    {
        Load("MainMenu");
        Menu.OnPlayClick();
        Menu.OnMission2_Clicked();
        Assert.Equal(2, PlayerPrefs.GetInt("MISSION"));
        Assert.NotNull(Find("M2LevelsPanel"));
        Menu.OnBackClick();
        Assert.NotNull(Find("MissionPanel"));
        Assert.Equal("BACK", TextOf("BackButtonText"));
        Menu.OnBackClick();
        Assert.NotNull(Find("MainPanel"));
        Assert.Equal("EXIT", TextOf("BackButtonText"));
        // On the main panel, Back opens the exit question instead of quitting.
        Menu.OnBackClick();
        Assert.NotNull(Find("ExitPanel"));
        Menu.OnExitNo();
        Assert.Null(Find("ExitPanel"));
        Menu.OnExitYes();
        Assert.True(Application.quitting);
    }

    [Fact]
    public void Settings_ToggleAndStoreMusicAndSound()
    {
        Load("MainMenu");
        Menu.OnPlayClick();
        Menu.OnSettingClick();
        Assert.NotNull(Find("SettingsPanel"));
        Assert.Null(Find("MissionPanel"));
        AudioSource music = Get<AudioSource>("AudioManager");
        Menu.musicToggle.isOn = false;
        Menu.OnMusicChange();
        Assert.Equal("False", PlayerPrefs.GetString("MUSIC_VOL"));
        Assert.False(music.isPlaying);
        Menu.musicToggle.isOn = true;
        Menu.OnMusicChange();
        Assert.True(music.isPlaying);
        Menu.soundToggle.isOn = false;
        Menu.OnSoundChange();
        Assert.Equal("False", PlayerPrefs.GetString("SOUND_VOL"));
        // With sound off, Back from settings must add no click.
        int clicks = Count("♪ Click");
        Menu.OnBackClick();
        Assert.Equal(clicks, Count("♪ Click"));
    }

    [Fact]
    public void ShareRateAndMoreGames_ReachTheStoreAddress()
    {
        Load("MainMenu");
        Menu.OnShareClick();
        Menu.OnRateGameClick();
        Menu.OnMoreGamesClick();
        Assert.Equal(1, Count("share sheet:"));
        // Of the three links, exactly one is expected to open the store page built from
        // Application.identifier.
        Assert.Equal(1, Count("open URL: https://play.google.com/store/apps/details?id=" + Application.identifier));
        Assert.Equal(3, Count("♪ Click"));
    }

    [Fact]
    public void LevelChoice_StoresTheLevelAndLoadsTheGameOnIt()
    {
        Load("MainMenu");
        Menu.OnPlayClick();
        Menu.OnMission1_Clicked();
        Menu.LoadLevelM1(2);
        Assert.Equal(2, PlayerPrefs.GetInt("M1_LEVEL"));
        Assert.NotNull(Find("LoadingPanel"));
        Assert.Equal(1, Count("ads: hide banner"));
        // After half of the one-second load, the slider sits between .3 and .9; one more second
        // finishes the load and shows the game HUD.
        Engine.Run(.5f);
        Assert.InRange(Get<Slider>("LoadingSlider").value, .3f, .9f);
        Engine.Run(1);
        Assert.Equal("0/3", TextOf("KillText"));
    }

    [Fact]
    public void LevelLocks_HideOverlaysBelowUnlocked()
    {
        // With UnLocked at 2, level 2's overlay is removed and level 3's stays.
        PlayerPrefs.SetInt("UnLocked", 2);
        Load("MainMenu");
        Menu.OnPlayClick();
        Menu.OnMission1_Clicked();
        Assert.Null(Find("Level2Lock"));
        Assert.NotNull(Find("Level3Lock"));
    }

    [Fact]
    public void LevelSetup_PlacesPlayerEnemiesPickablesChaseablesThenCivilians()
    {
        Play(1, 2);
        Assert.Equal("0/3", TextOf("KillText"));
        Assert.Equal(new Vector3(0, 0, 50), Find("Player").transform.position);
        GameObject thug = Find("Thug");
        Assert.Equal(Find("Level2").transform, thug.transform.parent);
        Assert.Equal(new Vector3(-4, 0, 60), thug.transform.position);
        Assert.NotNull(Find("Medkit"));
        Assert.NotNull(Find("GetawayCar"));
        // Between 4.5 s and 5.1 s after the load, the civilians appear; by 4.5 s the thug has
        // already moved beyond z 60.
        Engine.Run(4.5f);
        Assert.True(thug.transform.position.z > 60);
        Assert.Null(Find("Civilian"));
        Engine.Run(.6f);
        Assert.NotNull(Find("Civilian"));
    }

    [Fact]
    public void Briefing_TypesOutThenUnderstandStartsTheTimerThatFailsTheLevel()
    {
        Play(1, 1);
        // The popup appears between .9 s and 1.1 s, and its text is fully typed within four more
        // seconds.
        Engine.Run(.9f);
        Assert.Null(Find("BriefingPopup"));
        Engine.Run(.2f);
        Assert.Equal("Night Patrol", TextOf("BriefingTitle"));
        Engine.Run(4);
        Assert.Equal("Two thugs roam the docks. Stop them.", TextOf("BriefingText"));
        // The timer stays blank until Understand is pressed.
        Assert.Equal("", TextOf("TimeText"));
        Get<GameController>("GameController").OnUnderstandClick();
        Engine.Run(1.5f);
        Assert.Equal("88", TextOf("TimeText"));
        // 88 after 1.5 s, then 0 after 89 more; reaching 0 opens the failed panel.
        Engine.Run(89);
        Assert.Equal("0", TextOf("TimeText"));
        Assert.NotNull(Find("LevelFailedPanel"));
    }

    [Fact]
    public void Kills_CountUpAndCompleteTheLevelFiveSecondsLater()
    {
        PlayerPrefs.SetInt("UnLocked", 2);
        Play(1, 2);
        // Two punches make the thug count as one kill.
        Punch("Thug");
        Punch("Thug");
        Assert.Equal("1/3", TextOf("KillText"));
        while (Find("Brute") != null) Punch("Brute");
        Assert.Equal("3/3", TextOf("KillText"));
        Assert.Equal(1, Count("All killed..."));
        // A further pick update after all kills must not log completion a second time.
        Get<GameController>("GameController").OnPickUpdate();
        Assert.Equal(1, Count("All killed..."));
        // The complete panel opens between 4.8 s and 5.1 s after the last kill.
        Engine.Run(4.8f);
        Assert.Null(Find("LevelCompletePanel"));
        Engine.Run(.3f);
        Assert.NotNull(Find("LevelCompletePanel"));
        // Finishing level 2 while it is the highest open level raises UnLocked from 2 to 3.
        Assert.Equal(3, PlayerPrefs.GetInt("UnLocked"));
    }

    [Fact]
    public void PlayerAttacks_ReachThePlayerAndClothCollidersSwitchOn()
    {
        Play(1, 1);
        Get<UiManager>("HUD").OnPunchClick(0);
        Get<UiManager>("HUD").OnKickClick(1);
        Assert.Equal(1, Count("On Punch..."));
        Assert.Equal(1, Count("On Kick ..."));
        // The cloth colliders stay off right after an attack and are on by 1.1 s.
        Assert.False(Get<CapsuleCollider>("LeftCloth").enabled);
        Engine.Run(1.1f);
        Assert.True(Get<CapsuleCollider>("LeftCloth").enabled);
        Assert.True(Get<CapsuleCollider>("RightCloth").enabled);
    }

    [Fact]
    public void Monster_ThrowsCarsAndACollisionFreesThem()
    {
        Play(1, 1);
        GameObject hand = Find("MonsterHand"), car = Find("Car");
        CameraShakeManager shake = Get<CameraShakeManager>("Camera");
        // The flag is true here and false below; the two touches lead to different results.
        Program.Touch(hand, car, true);
        Assert.Equal(1, Count("♪ CarCrash"));
        Assert.True(shake.enabled);
        Assert.NotNull(car.GetComponent<ThrowForceManager>());
        Engine.Run(.5f);
        Assert.False(shake.enabled);
        // After .5 s the shake has stopped and the camera rests at (0, 3, -6).
        Assert.Equal(new Vector3(0, 3, -6), shake.transform.position);
        Assert.Equal(new Vector3(10, 0, 3), car.transform.position);
        Program.Touch(hand, car, false);
        // With constraints at None, the stub Rigidbody moves by its velocity, which is why the car
        // then advances in z.
        Assert.Equal(RigidbodyConstraints.None, car.GetComponent<Rigidbody>().constraints);
        Assert.False(car.GetComponent<CarFSM>().carSettings.IsDrivable);
        Assert.False(car.GetComponent<NavMeshAgent>().enabled);
        Engine.Run(.5f);
        Assert.True(car.transform.position.z > 3);
    }

    [Fact]
    public void BatHits_DamageThePlayerUntilTheLevelFails()
    {
        Play(1, 1);
        Program.Touch(Find("Bat"), Find("Player"), false);
        // Each bat hit takes 10, so ten hits bring 100 to 0 and fail the level.
        Assert.Equal("90", TextOf("HealthText"));
        Assert.NotNull(Find("HitEffect"));
        for (int i = 0; i < 9; i++) Program.Touch(Find("Bat"), Find("Player"), false);
        Assert.Equal("0", TextOf("HealthText"));
        Assert.NotNull(Find("LevelFailedPanel"));
    }

    [Fact]
    public void Foot_LogsBuildingContacts()
    {
        Play(1, 1);
        Program.Touch(Find("Foot"), Find("Building"), true);
        Program.Touch(Find("Foot"), Find("Building"), false);
        // Both touches log the same line, so two are counted.
        Assert.Equal(2, Count(" Trigger Enter name : Building"));
    }

    [Fact]
    public void Unlock_OnlyTheHighestOpenLevelRaisesIt()
    {
        PlayerPrefs.SetInt("UnLocked", 2);
        PlayerPrefs.SetInt("MISSION", 1);
        PlayerPrefs.SetInt("M1_LEVEL", 1);
        LevelLockUnlockManager.SetLevelUnlock();
        // Level 1 of mission 1 is below the highest open level 2, so nothing changes.
        Assert.Equal(2, PlayerPrefs.GetInt("UnLocked"));
        PlayerPrefs.SetInt("MISSION", 2);
        PlayerPrefs.SetInt("M2_LEVEL", 2);
        // UnLocked is one key for both missions, so mission 2 level 2 raises it to 3.
        LevelLockUnlockManager.SetLevelUnlock();
        Assert.Equal(3, PlayerPrefs.GetInt("UnLocked"));
    }

    [Fact]
    public void DeadEnemy_CountsOnceAndStrongOnesTakeMorePunches()
    {
        Play(1, 2);
        EnemyFSM brute = Get<EnemyFSM>("Brute");
        brute.GetHit(50);
        brute.GetHit(50);
        // Two hits of 50 leave the brute alive; the fourth counts the kill once.
        Assert.Equal("0/3", TextOf("KillText"));
        brute.GetHit(50);
        brute.GetHit(50);
        Assert.Equal("1/3", TextOf("KillText"));
    }

    [Fact]
    public void StoredSettings_SilenceOnlyTheirOwnKind()
    {
        PlayerPrefs.SetString("MUSIC_VOL", "False");
        Load("MainMenu");
        Menu.OnPlayClick();
        // Music off silences only the menu track; the click sound still plays.
        Assert.Equal(0, Count("♪ MainMenu"));
        Assert.Equal(1, Count("♪ Click"));
    }

    [Fact]
    public void MissionTwo_ReadsItsOwnLevel()
    {
        // This stray M1_LEVEL value makes the test fail if mission 2 read mission 1's key.
        PlayerPrefs.SetInt("M1_LEVEL", 1);
        Play(2, 2);
        Assert.Equal("0/3", TextOf("KillText"));
    }
}
