/*
 * Runs the game's flow on one manager object: menus, level loading with a countdown, the crash and
 * win screens, pause, the run and air timers, music fades and ad calls. Screens are GameObjects
 * that each method turns on or off, and Update reads which ones are active to decide whether
 * timers run and keys work. Level progress, best times and checkpoints live in PlayerPrefs under
 * keys suffixed with the level number. Every level start goes through LoadLevelCoroutine, which
 * rebuilds the level and player and resets the crash state that Crashed checks. DeleteCheckpoint
 * must run while _LevelNumber still names the level being left, as LoadNextLevel does before
 * incrementing.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can reach the manager from their Start onward.
    /// </summary>
    public static MenuManager Instance;

    private int PlayFirstTime;

    /// <summary>
    /// NextPage and LastPage keep this between 0 and 4, and AdjustLevelSelection shows only
    /// _LevelPages[LevelPage].
    /// </summary>
    public int LevelPage = 1;

    public GameObject[] _LevelPages;

    public GameObject _MainMenu;
    public GameObject _VehicleSelectScreen;
    public GameObject _LevelSelectScreen;
    public GameObject _LoadScreen;
    public GameObject _PausedScreen;
    public GameObject _WinScreen;
    public GameObject _CrashedScreen;
    public GameObject _GameScreen1;
    public GameObject _GameScreen2;

    public GameObject _BGPanel;
    public GameObject _TapToContinue;
    public GameObject _SkipLevel;

    public int _LevelNumber = 0;
    public GameObject _MotorCyclePrefab;

    public bool _Crashed;
    public bool _IsOnGround = true;
    /// <summary>
    /// -1 means no restart hold is in progress; from 0 upward it counts seconds since
    /// RestartButtonStart.
    /// </summary>
    private float _RestartTimer = -1;
    private bool _ShowVideoAd = true;
    public UIButton _RestartLevel;
    private int _moreGamesBadgeCount = -1;
    public UIButton _SoundButton;

    public float _LevelTimer = 0;
    public float _AirTimer = 0;
    public UILabel _TimeLabel;
    public UILabel _AirTimerLabel;
    public UILabel _LevelLabel;
    public UILabel _MoreGamesLabel;

    public UILabel _WinLabel;
    private string _WorldBestTime = string.Empty;
    public TweenAlpha _Overlay;
    public UILabel _LoadingLabel;
    public CameraShake _CameraShake;
    public AudioSource _SFXSource;
    public AudioSource _AmbienceSource;
    public AudioSource _MusicAudioSource;
    public AudioClip _CountDownClip;
    public AudioClip _CrashedClip;
    public AudioClip _WinClip;

    /// <summary>
    /// The integer value of this enum indexes _AdMobBanners, _AdMobInters and _UnityAdIds, so each
    /// array needs an entry at that index.
    /// </summary>
    public GameName _GameName = GameName.ATVBeach;
    public string[] _AdMobBanners;
    public string[] _AdMobInters;
    /// <summary>
    /// Crash counters reset by DeleteCheckpoint; _DeathCount is compared with _DeathCountMax to
    /// offer a skip, and _InterCount with 4 to show an interstitial.
    /// </summary>
    private int _DeathCount;
    private int _InterCount;
    private string _GCName = "MTJUNKYARD2";
    public int _GameVersion = 1;
    private int _DeathCountMax = 5;
    public string[] _UnityAdIds;
    /// <summary>
    /// Set when a level is skipped through an ad, so LoadNextLevel does not show an interstitial as
    /// well.
    /// </summary>
    private bool _HasSkippedLevel = false;

    public PlayButton _PlayButton;

    void Awake()
    {
        Instance = this;
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(_UnityAdIds[(int)_GameName], false);
        }
        else
        {
            Debug.Log("Platform not supported");
        }

    }

    void OnEnable()
    {
        AdMobAndroidManager.receivedAdEvent += adViewDidReceiveAdEvent;
    }

    void OnDisable()
    {
        AdMobAndroidManager.receivedAdEvent -= adViewDidReceiveAdEvent;
    }

    void openRequestFailedEvent(string error)
    {
    }

    void contentRequestFailedEvent(string error, string error2)
    {
    }

    void adViewDidReceiveAdEvent()
    {
        // A banner that arrives while level select or gameplay is on screen is destroyed at once;
        // an interstitial is requested on every received ad.
        if (_LevelSelectScreen.activeSelf || _GameScreen1.activeSelf)
        {
            AdMobAndroid.destroyBanner();
        }
        AdMobAndroid.requestInterstital(_AdMobInters[(int)_GameName]);
    }

    void Start()
    {
        // First launch unlocks level 1; Finished and LoadNextLevel raise levelMax from there.
        if (!PlayerPrefs.HasKey("levelMax"))
        {
            PlayerPrefs.SetInt("levelMax", 1);
            PlayerPrefs.Save();
        }

        PlayFirstTime = PlayerPrefs.GetInt("PlayFirstTime", 0);

        StartCoroutine(FadeMusic(true));

        _PlayButton = GetComponent<PlayButton>();
    }


    void Update()
    {
        // Any click on the main menu moves to vehicle select, and returning skips the rest of
        // Update for that frame.
        if (_MainMenu.activeSelf && Input.GetMouseButtonDown(0))
        {
            LoadVehicleSelect();
            return;
        }

        // The run timer and driving keys are idle while the load screen shows, so the countdown in
        // LoadLevelCoroutine adds no time. Time.deltaTime is 0 while paused, so pausing also stops
        // the timer.
        if (!_LoadScreen.activeSelf)
        {
            _LevelTimer += Time.deltaTime;

            if (_TimeLabel != null)
            {
                // For 75.25 seconds this shows "01:15:25": minutes, seconds and hundredths taken
                // from the Milliseconds part; whole hours are not shown.
                TimeSpan t = TimeSpan.FromSeconds(_LevelTimer);
                _TimeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Minutes, t.Seconds, t.Milliseconds / 10);
            }

            // Air time only counts after the first second of a run and while off ground; the label
            // shows and updates only once airborne for over a second.
            if(_LevelTimer > 1.0f && _AirTimerLabel != null && !_IsOnGround)
            {
                _AirTimer += Time.deltaTime;
                if (_AirTimer > 1.0f)
                {
                    _AirTimerLabel.gameObject.SetActive(true);
                    _AirTimerLabel.text = "AIR TIME: " + _AirTimer.ToString("F2") + " S";
                }
            }

            // Each key's press and release calls the same handlers as the on-screen driving
            // buttons.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                AccelerateStart();
            }
            else if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                AccelerateStop();
            }

            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                BrakeStart();
            }
            else if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                BrakeStop();
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                LeftStart();
            }
            else if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                LeftStop();
            }

            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                RightStart();
            }
            else if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                RightStop();
            }

            // Restart and pause keys act only outside the menu screens.
            bool inMenu = _MainMenu.activeSelf || _VehicleSelectScreen.activeSelf || _LevelSelectScreen.activeSelf;
            if(!inMenu && Input.GetKeyDown(KeyCode.R))
            {
                Restart();
            }

            if(!inMenu && Input.GetKeyDown(KeyCode.Escape))
            {
                PausePressed();
            }
        }

        // Holding the restart button past one second restarts from the course start here and sets
        // the timer back to -1.
        if(_RestartTimer >= 0)
        {
            _RestartTimer += Time.deltaTime;
            if(_RestartTimer > 1.0f)
            {
                _RestartTimer = -1;
                RestartCourse();
            }
        }
    }

    public void LoadMainMenu()
    {
        _PlayButton.StopRecording();
        _MainMenu.SetActive(true);
        _PausedScreen.SetActive(false);

        _Overlay.to = 0;
        _Overlay.ResetToBeginning();

        // The rider is found by its "Player" tag; with no rider present the destroy is skipped.
        GameObject oldPlayer = GameObject.FindGameObjectWithTag("Player");
        if (oldPlayer)
            Destroy(oldPlayer);
        Time.timeScale = 1.0f;
        StartCoroutine(FadeMusic(true));
    }
     public void LoadVehicleSelect()
    {
        StartCoroutine(LoadVehicleSelectCoroutine());
    }
    IEnumerator LoadVehicleSelectCoroutine()
    {
        AdMobAndroid.destroyBanner();

        Time.timeScale = 1.0f;
        StartCoroutine(FadeMusic(true));
        GameObject oldPlayer = GameObject.FindGameObjectWithTag("Player");
        if (oldPlayer)
            Destroy(oldPlayer);
        _WinScreen.SetActive(false);
        _PausedScreen.SetActive(false);
        _GameScreen1.SetActive(false);
        _GameScreen2.SetActive(false);
        _LevelSelectScreen.SetActive(false);

        // The first visit only stores the PlayFirstTime flag; either way the main menu closes and
        // vehicle select opens.
        if (PlayFirstTime == 0)
        {
            PlayerPrefs.SetInt("PlayFirstTime", 1);
            _MainMenu.SetActive(false);
            _VehicleSelectScreen.SetActive(true);
        }
        else
        {
            _MainMenu.SetActive(false);
            _VehicleSelectScreen.SetActive(true);
        }
        AdMobAndroid.requestInterstital(_AdMobInters[(int)_GameName]);
        yield return null;
    }

    public void LoadLevelSelect()
    {
        StartCoroutine(LoadLevelSelectCoroutine());
    }
    IEnumerator LoadLevelSelectCoroutine()
    {
        DeleteCheckpoint();
        AdMobAndroid.destroyBanner();

        Time.timeScale = 1.0f;
        StartCoroutine(FadeMusic(true));
        GameObject oldPlayer = GameObject.FindGameObjectWithTag("Player");
        if (oldPlayer)
            Destroy(oldPlayer);
        _WinScreen.SetActive(false);
        _PausedScreen.SetActive(false);
        _GameScreen1.SetActive(false);
        _GameScreen2.SetActive(false);
        _VehicleSelectScreen.SetActive(false);
        _LevelSelectScreen.SetActive(true);
        AdMobAndroid.requestInterstital(_AdMobInters[(int)_GameName]);
        yield return null;
    }

    public void NextPage()
    {
        // Pages run from 0 to 4, matching the five pages that AdjustLevelSelection switches.
        if(LevelPage < 4)
        {
            LevelPage++;
            PlayerPrefs.SetInt("LevelPage", LevelPage);
            AdjustLevelSelection();
        }
    }

    public void LastPage()
    {
        if(LevelPage > 0)
        {
            LevelPage--;
            PlayerPrefs.SetInt("LevelPage", LevelPage);
            AdjustLevelSelection();
        }
    }

    public void AdjustLevelSelection()
    {
        // Exactly one of the first five entries of _LevelPages is active afterward, so the array
        // needs at least five.
        for (int i = 0; i < 5; i++)
        {
            if(i == LevelPage)
            {
                _LevelPages[i].SetActive(true);
            }
            else
            {
                _LevelPages[i].SetActive(false);
            }
        }
    }

    public void Restart()
    {
        LoadLevel(_LevelNumber);
    }

    public void RestartButtonStart()
    {
        _RestartTimer = 0;
    }

    /// <summary>
    /// Hold of at least one second restarts from the start, a shorter tap from the checkpoint; a
    /// release after Update's hold restart does nothing more.
    /// </summary>
    public void RestartButtonEnd()
    {
        if (_RestartTimer >= 1.0f)
        {
            RestartCourse();
        }
        else if (_RestartTimer >= 0)
        {
            Restart();
        }
        _RestartTimer = -1;
    }

    public void RestartCourse()
    {
        DeleteCheckpoint();
        LoadLevel(_LevelNumber);
    }

    public void PlayAgain()
    {
        LoadLevel(_LevelNumber);
    }

    public void SkipLevel()
    {
        // The ad's result goes to WatchAdCallback, which passes it to LoadNextLevel.
        ShowOptions options = new ShowOptions();
        options.resultCallback = WatchAdCallback;
        Advertisement.Show(null, options);
        _HasSkippedLevel = true;
    }

    void WatchAdCallback(ShowResult result)
    {
        LoadNextLevel(result);
    }

    public void LoadLevel(int levelNumber)
    {
        StartCoroutine(LoadLevelCoroutine(levelNumber));
    }
    IEnumerator LoadLevelCoroutine(int levelNumber)
    {
        // Works only because CrashedCoroutine is started by name in Crashed; this stops a
        // slow-motion crash that is still running.
        StopCoroutine("CrashedCoroutine");
        yield return new WaitForEndOfFrame();
        // Undoes the 0 from pausing or the slow motion from crashing before any timed waits below.
        Time.timeScale = 1.0f;

        _Overlay.to = 0;
        _Overlay.ResetToBeginning();

        AdMobAndroid.createBanner(_AdMobBanners[(int)_GameName], AdMobAndroidAd.largeBanner, AdMobAdPlacement.BOTTOM_CENTER);

        Camera.main.nearClipPlane = 2.0f;
        _LoadingLabel.text = "LOADING";
        _LoadScreen.SetActive(true);
        _PausedScreen.SetActive(false);
        _LevelSelectScreen.SetActive(false);
        _CrashedScreen.SetActive(false);
        _GameScreen1.SetActive(false);
        _GameScreen2.SetActive(false);
        _LevelNumber = levelNumber;
        

        GameObject oldPlayer = GameObject.FindGameObjectWithTag("Player");
        if (oldPlayer)
            Destroy(oldPlayer);
        // Destroy takes effect at the end of a frame, so the waits keep the old level from being
        // found alongside the new one by the Find calls below.
        yield return new WaitForSeconds(1);
        GameObject[] oldLevels = GameObject.FindGameObjectsWithTag("Level");
        foreach (GameObject old in oldLevels)
        {
            Destroy(old);
        }
        // The prefab path joins the version and the level, for example version 1 and level 3 load
        // "1/Level3".
        GameObject level = Resources.Load(_GameVersion + "/Level" + levelNumber) as GameObject;
        yield return new WaitForSeconds(1);

        Instantiate(level, Vector3.zero, Quaternion.identity);

        // StartPosition and, later, CameraSpline are found by name in the level that was just
        // created.
        GameObject startPosition = GameObject.Find("StartPosition");

        GameObject player;
        // A stored checkpoint name picks the spawn point and restores the run time saved with it;
        // without one the run starts at StartPosition from zero.
        if (PlayerPrefs.HasKey("CheckPoint" + _LevelNumber))
        {
            GameObject checkpoint = GameObject.Find(PlayerPrefs.GetString("CheckPoint" + _LevelNumber));
            // The checkpoint's collider is turned off and it is marked active before the rider
            // appears beside it.
            checkpoint.collider.enabled = false;
            checkpoint.GetComponent<CheckPointController>().Activate();
            // The rider spawns 2 units above the checkpoint, turned 90 degrees about the vertical
            // axis like the start spawn.
            player = Instantiate(_MotorCyclePrefab, checkpoint.transform.position  + new Vector3(0,2,0) , Quaternion.Euler(0,90,0)) as GameObject;

            _LevelTimer = PlayerPrefs.GetFloat("CheckPointTime" + _LevelNumber);
            PlayerPrefs.SetString("CurrentCheckpoint", PlayerPrefs.GetString("CheckPoint" + _LevelNumber));
            PlayerPrefs.Save();
        }
        else
        {
            player = Instantiate(_MotorCyclePrefab, startPosition.transform.position, Quaternion.Euler(0, 90, 0)) as GameObject;
            _LevelTimer = 0;
            PlayerPrefs.DeleteKey("CurrentCheckpoint");
        }

        _LevelLabel.text = "Level " + _LevelNumber;
        TimeSpan t = TimeSpan.FromSeconds(_LevelTimer);
        _TimeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", t.Minutes, t.Seconds, t.Milliseconds / 10);

        _AirTimerLabel.gameObject.SetActive(false);

        // Cleared here so that Crashed can start a new crash sequence in this run.
        _Crashed = false;
        CameraController.Instance._CameraSpline = GameObject.Find("CameraSpline").GetComponent<Spline>();

        _Overlay.Play();
        StartCoroutine(FadeMusic(false));

        // The countdown shows 3, 2, 1 and GO a second apart; the wheels are unfrozen at GO, and
        // the load screen hides half a second later, when Update starts counting time.
        _LoadingLabel.text = "3";
        yield return new WaitForEndOfFrame();
        _SFXSource.PlayOneShot(_CountDownClip);
        yield return new WaitForSeconds(1);

        _LoadingLabel.text = "2";
        AdMobAndroid.destroyBanner();
        yield return new WaitForSeconds(1);

        _LoadingLabel.text = "1";
        _GameScreen1.SetActive(true);
        yield return new WaitForSeconds(1);
        _LoadingLabel.text = "GO";

        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.UnFreezeWheels();
        }

        _GameScreen2.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        _LoadScreen.SetActive(false);
       
        _PlayButton.StartRecording();
        _PlayButton.StartPlay();
    }

    public void Crashed()
    {
        // Crashes are ignored while paused, and the _Crashed flag lets only the first crash of a
        // run start the sequence.
        if (_PausedScreen.activeSelf)
        {
            return;
        }
        if (!_Crashed)
        {
            _Crashed = true;
            StartCoroutine("CrashedCoroutine");
        }
    }

    IEnumerator CrashedCoroutine()
    {
        _DeathCount += 1;
        _InterCount += 1;

        _TapToContinue.SetActive(false);
        _SkipLevel.SetActive(false);
        _CameraShake.DoShake(0.1f);
        _CrashedScreen.SetActive(true);
        _GameScreen1.SetActive(false);
        _GameScreen2.SetActive(false);
        _SFXSource.PlayOneShot(_CrashedClip);

        // Scaled deltaTime shrinks with the time scale, so this decay is exponential: from 0.8
        // down to 0.3 takes about ln(0.8/0.3)/0.5, which is close to 2 real seconds.
        Time.timeScale = 0.8f;
        while(Time.timeScale > 0.3f)
        {
            Time.timeScale -= Time.deltaTime * 0.5f;
            yield return new WaitForEndOfFrame();
        }

        _PlayButton.StopRecording();

        _TapToContinue.SetActive(true);
        // With _DeathCountMax at 5, the skip option appears from the fifth crash on, but only when
        // a Unity ad is ready.
        if (_DeathCount >= _DeathCountMax)
        {
            if (Advertisement.isSupported && Advertisement.IsReady(null))
            {
                _SkipLevel.SetActive(true);
            }
        }

        // The counter resets only when the interstitial is shown, so after four crashes each later
        // crash tries again.
        if (_InterCount >= 4)
        {
            if (AdMobAndroid.isInterstitalReady())
            {
                _InterCount = 0;
                AdMobAndroid.displayInterstital();
            }
        }

        yield return null;
    }

    public void Finished()
    {
        int levelMax = PlayerPrefs.GetInt("levelMax");

        // Finishing the highest unlocked level unlocks the next one, for example finishing level 3
        // with levelMax 3 sets it to 4.
        if (_LevelNumber >= levelMax)
        {
            PlayerPrefs.SetInt("levelMax", _LevelNumber + 1);
            PlayerPrefs.Save();
        }

        _GameScreen1.SetActive(false);
        _GameScreen2.SetActive(false);
        _WinScreen.SetActive(true);

        DeleteCheckpoint();

        // The best time is kept only when it is lower: a stored 42.0 is replaced by 39.5 but kept
        // against 45.0.
        if (PlayerPrefs.HasKey("best" + _LevelNumber))
        {
            if(_LevelTimer < PlayerPrefs.GetFloat("best" + _LevelNumber))
            {
                PlayerPrefs.SetFloat("best" + _LevelNumber, _LevelTimer);
                PlayerPrefs.Save();
            }
        }
        else
        {
            PlayerPrefs.SetFloat("best" + _LevelNumber, _LevelTimer);
            PlayerPrefs.Save();
        }

        // Reuses the formatted run time; the world best line is added only when that string is not
        // empty.
        _WinLabel.text = "YOUR TIME: " + _TimeLabel.text;
        if (_WorldBestTime != string.Empty)
        {
            _WinLabel.text += "\nWORLD BEST: " + _WorldBestTime;
        }

        _SFXSource.PlayOneShot(_WinClip);
    }

    public void LoadNextLevel(ShowResult showResult)
    {
        // After a skip no interstitial is shown; otherwise one is shown if ready, unless the
        // result is ShowResult.Finished.
        if (!_HasSkippedLevel && showResult != ShowResult.Finished)
        {
            if (AdMobAndroid.isInterstitalReady())
            {
                AdMobAndroid.displayInterstital();
            }
        }   

        // Runs before the increment, so it clears the checkpoint keys of the level being left.
        DeleteCheckpoint();

        _CrashedScreen.SetActive(false);
        _WinScreen.SetActive(false);
        int levelMax = PlayerPrefs.GetInt("levelMax");

        if (_LevelNumber >= levelMax)
        {
            PlayerPrefs.SetInt("levelMax", _LevelNumber + 1);
            PlayerPrefs.Save();
        }

        _LevelNumber += 1;

        // Levels up to 10 are loaded; going on from level 10 reaches 11 and shows the main menu.
        if (_LevelNumber < 11)
        {   
            LoadLevel(_LevelNumber);
        }
        else
        {
            _MainMenu.SetActive(true);
        }
    }

    public void PausePressed()
    {
        _PausedScreen.SetActive(true);
        _GameScreen1.SetActive(false);
        _GameScreen2.SetActive(false);
        // A time scale of 0 stops physics, the run timer and WaitForSeconds waits until a load
        // resets it to 1.
        Time.timeScale = 0;
        AdMobAndroid.createBanner(_AdMobBanners[(int)_GameName], AdMobAndroidAd.largeBanner, AdMobAdPlacement.BOTTOM_CENTER);
    }

    public void OnGround()
    {
        _IsOnGround = true;
        // The air time label is hidden two seconds after landing, but only if the rider is still
        // on the ground then.
        StartCoroutine(HideAirTimer());
    }

    public void OffGround()
    {
        _IsOnGround = false;
        // Each takeoff starts air time from zero, and Update adds to it only while airborne.
        _AirTimer = 0;
    }

    IEnumerator HideAirTimer()
    {
        yield return new WaitForSeconds(2);

        if (_IsOnGround)
        {
            if(_AirTimerLabel)
                _AirTimerLabel.gameObject.SetActive(false);
        }
    }

    public void MoreGamesButton1()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.biketrials");
    }
    public void MoreGamesButton2()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.biketrials");
    }

    public void AccelerateStart()
    {
        if (Motorcycle_Controller.Instance != null)
            Motorcycle_Controller.Instance.accelerate = true;
    }
    public void AccelerateStop()
    {
        if (Motorcycle_Controller.Instance != null)
            Motorcycle_Controller.Instance.accelerate = false;
    }
    public void BrakeStart()
    {
        if (Motorcycle_Controller.Instance != null)
            Motorcycle_Controller.Instance.brake = true;
    }
    public void BrakeStop()
    {
        if (Motorcycle_Controller.Instance != null)
            Motorcycle_Controller.Instance.brake = false;
    }
    public void LeftStart()
    {
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.left = true;
            Motorcycle_Controller.Instance.leftORright = true;
        }
    }

    public void LeftStop()
    {
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.left = false;
            Motorcycle_Controller.Instance.leftORright = false;
        }
    }

    public void RightStart()
    {
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.right = true;
            Motorcycle_Controller.Instance.leftORright = true;
        }
    }
    public void RightStop()
    {
        if (Motorcycle_Controller.Instance != null)
        {
            Motorcycle_Controller.Instance.right = false;
            Motorcycle_Controller.Instance.leftORright = false;
        }
    }

    /// <summary>
    /// Both fades change the volume by one unit per scaled second, so a fade in from 0 to 0.5 takes
    /// about half a second at normal speed. Callers set the time scale to 1 before starting one.
    /// </summary>
    IEnumerator FadeMusic(bool fadeIn)
    {
        if (fadeIn)
        {
            while (_MusicAudioSource.volume < 0.5f)
            {
                _MusicAudioSource.volume += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            while (_MusicAudioSource.volume > 0)
            {
                _MusicAudioSource.volume -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }

        yield return null;
    }

    public void SoundButton()
    {
        // Any volume other than exactly 1 counts as muted, so a press sets it back to 1.
        if(AudioListener.volume == 1)
        {
            AudioListener.volume = 0;
            _SoundButton.defaultColor = Color.gray;
        }
        else
        {
            AudioListener.volume = 1;
            _SoundButton.defaultColor = Color.white;
        }
    }

    public void LoadPiratePanel()
    {

    }

    public void AppStoreButton()
    {
        Application.OpenURL("http://www.appstore.com/ATVIndustrial");
    }


    public void GooglePlayButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.biketrials");
    }

    public void LoadHighScores()
    {
    }

    /// <summary>
    /// Besides the checkpoint keys for the current level, this clears the crash counters, the skip
    /// flag and the stored recording keys, so every caller starts the next run fresh.
    /// </summary>
    private void DeleteCheckpoint()
    {
        _DeathCount = 0;
        _InterCount = 0;
        _HasSkippedLevel = false;

        PlayerPrefs.DeleteKey("recording distance");
        PlayerPrefs.DeleteKey("recording");

        PlayerPrefs.DeleteKey("CheckPoint" + _LevelNumber);
        PlayerPrefs.DeleteKey("CheckPointTime" + _LevelNumber);
        PlayerPrefs.DeleteKey("currentTime");
        PlayerPrefs.Save();
    }
}
