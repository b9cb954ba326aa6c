/*
 * Drives the game end to end by feeding text commands to Program.Command and then checking scene
 * objects, PlayerPrefs, Time and the captured console output. Each fact gets a new instance, so
 * the constructor builds a fresh scene with GameScene.Build, sends Console output to a
 * StringWriter and runs one 0.02 s frame before the fact body starts. Do turns capitalised
 * commands into MenuManager button presses. Said empties the capture, so each check sees only text
 * printed since the previous call. Console, Time.timeScale and PlayerPrefs are process-wide, so
 * parallel runs are turned off.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's features, played with the example's commands on its scene under the stand-in engine.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Holds everything written through Console after the constructor redirects it; only Said reads
    /// it back.
    /// </summary>
    private readonly StringWriter _Out = new StringWriter();
    private readonly MenuManager _Menu = GameScene.Build();

    public GameTests()
    {
        Console.SetOut(_Out);
        // This first frame runs start-up, so the ad initialisation text and the levelMax key that
        // the first fact checks already exist before any command.
        Engine.Frame(0.02f);
    }

    /// <summary>
    /// Looked up again on every access because loads and restarts spawn a new bike; it is null once
    /// the main menu removes it.
    /// </summary>
    private static GameObject Bike => GameObject.FindGameObjectWithTag("Player");

    /// <summary>
    /// Runs the example's commands; a capitalised one is a button on MenuManager.
    /// </summary>
    private static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Only the first character is tested: "LoadLevel 3" becomes the tokens button,
            // MenuManager, LoadLevel, 3, while "wait 1" passes on as wait and 1.
            Program.Command((char.IsUpper(command[0]) ? "button MenuManager " + command : command).Split(' '));
        }
    }

    private string Said()
    {
        string said = _Out.ToString();
        // Clearing after the read makes output incremental; a bare Said() call just throws away
        // earlier text.
        _Out.GetStringBuilder().Clear();
        return said;
    }

    [Fact]
    public void StartUpInitialisesAdsSeedsLevelMaxAndFadesMusicIn()
    {
        Assert.Contains("ads initialised: unity-ads-game-id", Said());
        Assert.Equal(1, PlayerPrefs.GetInt("levelMax"));
        Do("wait 1");
        Assert.InRange(_Menu._MusicAudioSource.volume, 0.5f, 0.53f);
    }

    [Fact]
    public void TapOnMainMenuShowsVehicleSelect()
    {
        Do("tap");
        Assert.True(_Menu._VehicleSelectScreen.activeSelf);
        Assert.Contains("interstitial requested", Said());
    }

    [Fact]
    public void LevelSelectClearsTheCheckpointAndPagesStopAtTheEnds()
    {
        PlayerPrefs.SetString("CheckPoint0", "Checkpoint");
        // From the first page, four presses reach page 4 with one page object active; the next
        // line's extra NextPage goes no further, and five LastPage presses come back to index 0.
        Do("LoadLevelSelect", "NextPage", "NextPage", "NextPage", "NextPage");
        Assert.False(PlayerPrefs.HasKey("CheckPoint0"));
        Assert.Equal(4, PlayerPrefs.GetInt("LevelPage"));
        Assert.Single(_Menu._LevelPages, p => p.activeSelf);
        Do("NextPage", "LastPage", "LastPage", "LastPage", "LastPage", "LastPage");
        Assert.True(_Menu._LevelPages[0].activeSelf);
    }

    [Fact]
    public void LoadLevelCountsDownAndFreesTheBikeAtGo()
    {
        // At 2.1 s the countdown shows 3 and the bike waits kinematic at spawn; by 5.1 s it shows
        // GO and physics takes over.
        Do("LoadLevel 3", "wait 2.1");
        Assert.Equal("3", _Menu._LoadingLabel.text);
        Assert.NotNull(GameObject.Find("Level3(Clone)"));
        Assert.Equal(new Vector3(0, 1, 0), Bike.transform.position);
        Assert.True(Bike.GetComponent<Rigidbody>().isKinematic);
        Do("wait 3");
        Assert.Equal("GO", _Menu._LoadingLabel.text);
        Assert.False(Bike.GetComponent<Rigidbody>().isKinematic);
        // The pattern (.|\n)* is needed because . does not match a newline; the banner must come
        // before the countdown sound, and its removal must follow that sound directly.
        Assert.Matches("banner shown(.|\n)*sound: CountDown\nbanner removed", Said());
    }

    [Fact]
    public void ArrowKeysAndButtonsDriveTheBikeAndTheCameraFollowsTheSpline()
    {
        // Waiting 6 s clears the countdown before any input, as in the later facts.
        Do("LoadLevel 1", "wait 6", "key UpArrow", "wait 1");
        float x = Bike.transform.position.x;
        Assert.True(x > 1);
        Assert.InRange(Camera.main.transform.position.x, x - 1, x + 1);
        // LeftStart presses the on-screen left control; the bike should slow below 2 on x and tilt
        // past 10 degrees about z.
        Do("release UpArrow", "key DownArrow", "wait 1", "LeftStart", "wait 0.5");
        Assert.True(Bike.GetComponent<Rigidbody>().velocity.x < 2);
        Assert.True(Bike.transform.rotation.eulerAngles.z > 10);
    }

    [Fact]
    public void RunTimerShowsMinutesSecondsAndHundredths()
    {
        _Menu._LevelTimer = 83.445f;
        Engine.Frame(0.02f);
        // The frame adds 0.02 s, so 83.445 becomes 83.465, shown as 01 minutes, 23 seconds and 46
        // hundredths.
        Assert.Equal("01:23:46", _Menu._TimeLabel.text);
    }

    [Fact]
    public void AirTimeShowsAfterASecondAloftAndHidesAfterASoftLanding()
    {
        // After 1.7 s aloft the label has appeared and counts past one second.
        Do("LoadLevel 1", "wait 6", "leave", "wait 1.7");
        Assert.True(_Menu._AirTimerLabel.gameObject.activeInHierarchy);
        Assert.StartsWith("AIR TIME: 1.", _Menu._AirTimerLabel.text);
        // Landing without a mine launch counts as soft, so the label hides and no crash is
        // recorded.
        Do("land", "wait 2.1");
        Assert.False(_Menu._AirTimerLabel.gameObject.activeSelf);
        Assert.False(_Menu._Crashed);
    }

    [Fact]
    public void CheckpointIsStoredOnceAndARestartSpawnsAboveIt()
    {
        Do("tap", "LoadLevelSelect", "LoadLevel 1", "wait 6", "touch Checkpoint");
        float time = PlayerPrefs.GetFloat("CheckPointTime1");
        Assert.Equal("Checkpoint", PlayerPrefs.GetString("CheckPoint1"));
        // Touching again a second later leaves the stored time unchanged, which shows the
        // checkpoint is only written once.
        Do("wait 1", "touch Checkpoint");
        Assert.Equal(time, PlayerPrefs.GetFloat("CheckPointTime1"));
        // R restarts from the stored checkpoint at (40, 2, 0), and the timer resumes from the
        // saved time.
        Do("key R", "wait 6");
        Assert.Equal(new Vector3(40, 2, 0), Bike.transform.position);
        Assert.InRange(_Menu._LevelTimer, time, time + 1);
    }

    [Fact]
    public void HoldingRestartRestartsTheCourseOnce()
    {
        // Holding restart for 1.2 s restarts the whole course at (0, 1, 0) even though a
        // checkpoint exists, and it leaves exactly one level and one bike.
        Do("LoadLevel 1", "wait 6", "touch Checkpoint", "RestartButtonStart", "wait 1.2", "RestartButtonEnd", "wait 6");
        Assert.Single(GameObject.FindGameObjectsWithTag("Level"));
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        Assert.Equal(new Vector3(0, 1, 0), Bike.transform.position);
    }

    [Fact]
    public void MinePushesTheBikeUpAndExplodesOnIt()
    {
        Do("LoadLevel 1", "wait 6", "touch Mine");
        Assert.True(Bike.GetComponent<Rigidbody>().velocity.y > 0);
        Assert.Null(GameObject.Find("Mine"));
        // The explosion is parented to the bike, so it moves with the bike.
        Assert.Equal(Bike.transform, GameObject.Find("Explosion(Clone)").transform.parent);
    }

    [Fact]
    public void HardLandingCrashesOnceIntoSlowMotionAndTheShakeSettles()
    {
        // Landing after a mine launch is a hard landing.
        Do("LoadLevel 1", "wait 6", "touch Mine", "land");
        Assert.True(_Menu._CrashedScreen.activeSelf);
        Assert.NotEqual(Vector3.zero, Camera.main.transform.localPosition);
        Assert.Contains("sound: Crashed", Said());
        // A second landing does not crash again; slow motion stays near 0.3 and the shake returns
        // the camera to its rest position.
        Do("land", "wait 3");
        Assert.DoesNotContain("Crashed", Said());
        Assert.InRange(Time.timeScale, 0.29f, 0.3f);
        Assert.Equal(Vector3.zero, Camera.main.transform.localPosition);
    }

    [Fact]
    public void FourthCrashShowsAnInterstitialAndFifthOffersTheSkip()
    {
        // The same MenuManager lives through all five loads, so its crash count keeps growing
        // between runs.
        for (int crash = 1; crash <= 5; crash++)
        {
            Do("LoadLevel 1", "wait 6");
            Said();
            Do("touch Mine", "land", "wait 3");
            // Said() was emptied before each crash, so only this crash's output is checked: an
            // interstitial on crash 4 only, and the skip offer on crash 5 only.
            Assert.Equal(crash == 4, Said().Contains("interstitial shown"));
            Assert.Equal(crash == 5, _Menu._SkipLevel.activeSelf);
        }
    }

    [Fact]
    public void SkipLevelPlaysAVideoThenLoadsTheNextLevel()
    {
        Do("LoadLevel 1", "wait 6", "SkipLevel", "wait 6");
        Assert.Contains("video ad shown", Said());
        Assert.Equal("Level 2", _Menu._LevelLabel.text);
    }

    [Fact]
    public void FinishUnlocksTheNextLevelAndKeepsOnlyALowerBestTime()
    {
        Do("LoadLevel 1", "wait 6", "touch Checkpoint", "touch Finish");
        Assert.True(_Menu._WinScreen.activeSelf);
        Assert.Contains("sound: Win", Said());
        Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));
        Assert.StartsWith("YOUR TIME: 00:00:", _Menu._WinLabel.text);
        float best = PlayerPrefs.GetFloat("best1");
        // A second finish a second later is slower, so best1 keeps its value; forcing the timer to
        // 0.1 then stores the lower time.
        Do("wait 1", "touch Finish");
        Assert.Equal(best, PlayerPrefs.GetFloat("best1"));
        _Menu._LevelTimer = 0.1f;
        Do("touch Finish");
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("best1"));
    }

    [Fact]
    public void NextLevelAfterTheTenthShowsAnInterstitialAndTheMainMenu()
    {
        // Moving past level 10 shows an interstitial and falls back to the main menu.
        Do("LoadLevel 10", "wait 6", "LoadNextLevel Failed");
        Assert.Contains("interstitial shown", Said());
        Assert.True(_Menu._MainMenu.activeSelf);
    }

    [Fact]
    public void EscapePausesWithABannerAndCrashesAreIgnored()
    {
        Do("tap", "LoadLevelSelect", "LoadLevel 1", "wait 6");
        Said();
        Do("key Escape", "Crashed");
        Assert.False(_Menu._CrashedScreen.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // The exact text proves that Crashed printed nothing while paused and that time is frozen
        // at 0.
        Assert.Equal("banner shown\ninterstitial requested\n", Said());
    }

    [Fact]
    public void MainMenuRemovesTheBikeAndRestartsTime()
    {
        Do("tap", "LoadLevelSelect", "LoadLevel 1", "wait 6", "key Escape", "LoadMainMenu");
        Assert.True(_Menu._MainMenu.activeSelf);
        Assert.Null(Bike);
        // At the main menu, Escape and R must not show the load screen or leave time stopped.
        Do("key Escape", "key R", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(_Menu._LoadScreen.activeSelf);
    }

    [Fact]
    public void SoundButtonMutesAndRestores()
    {
        Do("SoundButton");
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(Color.gray, _Menu._SoundButton.defaultColor);
        Do("SoundButton");
        Assert.Equal(Color.white, _Menu._SoundButton.defaultColor);
    }

    [Fact]
    public void StoreButtonsOpenTheirAddresses()
    {
        Do("MoreGamesButton1", "MoreGamesButton2", "GooglePlayButton", "AppStoreButton");
        // Each platform value has a matching MoreGames object whose OpenStore is pressed.
        foreach (object platform in Enum.GetValues(typeof(MoreGamesButton.Platforms)))
        {
            Do("button MoreGames" + platform + " OpenStore");
        }
        string[] urls = Regex.Matches(Said(), "open url: (.*)").Select(m => m.Groups[1].Value).ToArray();
        // Seven distinct addresses mean no two buttons share one; the sixth printed address is
        // checked exactly.
        Assert.Equal(7, urls.Distinct().Count());
        Assert.Equal("amzn://apps/android?s=ExamplePublisher", urls[5]);
    }

    [Fact]
    public void LoadedBannerIsRemovedOnLevelSelectAndQueuesAnInterstitial()
    {
        Do("LoadLevelSelect");
        Said();
        // A banner loading while level select is open is removed at once, and an interstitial is
        // queued.
        AdMobAndroid.createBanner("id", AdMobAndroidAd.largeBanner, AdMobAdPlacement.BOTTOM_CENTER);
        Assert.Equal("banner shown\nbanner removed\ninterstitial requested\n", Said());
    }

    [Fact]
    public void FurthestCrashedRunIsKeptAndPlayedBackOnAGhost()
    {
        Do("tap", "LoadLevelSelect", "LoadLevel 1", "wait 6", "key UpArrow", "wait 2", "touch Mine", "land", "wait 3");
        string recording = PlayerPrefs.GetString("recording");
        Assert.True(PlayerPrefs.GetFloat("recording distance") > 5);
        // The restart spawns a ghost that replays the stored run. The second crash comes sooner,
        // so it leaves the stored recording unchanged.
        Do("key R", "wait 6");
        Transform ghost = GameObject.Find("Ghost(Clone)").transform;
        float x = ghost.position.x;
        Do("wait 1", "touch Mine", "land", "wait 3");
        Assert.True(ghost.position.x > x);
        Assert.Equal(recording, PlayerPrefs.GetString("recording"));
    }
}
