/*
 * Builds the whole scene from code. Build first empties the engine and its own lists. It then
 * hangs the menu's audio, ad ids, overlay, screens and labels on one MenuManager root, adds a
 * camera rig, makes the bike and ten identical levels into prefabs, and adds one MoreGamesButton
 * per platform. Screen and Label record what they make in Screens and Labels so that Program.Show
 * can print them. No script wakes here: Awake and Start run on the first Engine.Frame after Build.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds in code what the game's scene and prefabs hold, every object a blank placeholder with no art.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Objects made through Screen, in creation order; the list is cleared on each Build so that
    /// objects killed by Engine.Reset drop out of it.
    /// </summary>
    public static readonly List<GameObject> Screens = new List<GameObject>();
    public static readonly List<UILabel> Labels = new List<UILabel>();

    public static MenuManager Build()
    {
        Engine.Reset();
        Screens.Clear();
        Labels.Clear();

        GameObject root = new GameObject("MenuManager");
        MenuManager menu = root.AddComponent<MenuManager>();
        // Engine.Prefab takes the ghost out of the scene, so it neither runs nor can be found
        // until PlayButton instantiates a copy named Ghost(Clone).
        root.AddComponent<PlayButton>()._GhostPrefab = Engine.Prefab(new GameObject("Ghost"));
        menu._SFXSource = root.AddComponent<AudioSource>();
        menu._AmbienceSource = root.AddComponent<AudioSource>();
        menu._MusicAudioSource = root.AddComponent<AudioSource>();
        menu._MusicAudioSource.volume = 0;
        menu._CountDownClip = new AudioClip { name = "CountDown" };
        menu._CrashedClip = new AudioClip { name = "Crashed" };
        menu._WinClip = new AudioClip { name = "Win" };
        menu._UnityAdIds = new[] { "unity-ads-game-id" };
        menu._AdMobBanners = new[] { "admob-banner-id" };
        menu._AdMobInters = new[] { "admob-interstitial-id" };
        menu._Overlay = root.AddComponent<TweenAlpha>();
        // Since from is left at 1, the overlay fades out when played: with the default duration of
        // 1, its value is 0.5 half a second after ResetToBeginning.
        menu._Overlay.to = 0;

        menu._MainMenu = Screen("MainMenu", null, true);
        menu._MoreGamesLabel = Label("MoreGames Label", menu._MainMenu, "MORE GAMES");
        menu._SoundButton = Child("Sound", menu._MainMenu).AddComponent<UIButton>();
        menu._VehicleSelectScreen = Screen("VehicleSelect", null, false);
        menu._LevelSelectScreen = Screen("LevelSelect", null, false);
        menu._LevelPages = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Only the page whose index equals menu.LevelPage starts active; MenuManager has not
            // woken yet, so LevelPage still holds its initial value.
            menu._LevelPages[i] = Screen("LevelPage" + i, menu._LevelSelectScreen, i == menu.LevelPage);
        }
        menu._LoadScreen = Screen("LoadScreen", null, false);
        menu._LoadingLabel = Label("Loading Label", menu._LoadScreen, "");
        menu._PausedScreen = Screen("Paused", null, false);
        menu._WinScreen = Screen("Win", null, false);
        menu._WinLabel = Label("Win Label", menu._WinScreen, "");
        menu._CrashedScreen = Screen("Crashed", null, false);
        // Children of Crashed, visible only while Crashed is active too, since activeInHierarchy
        // checks every parent.
        menu._TapToContinue = Screen("TapToContinue", menu._CrashedScreen, false);
        menu._SkipLevel = Screen("SkipLevel", menu._CrashedScreen, false);
        menu._GameScreen1 = Screen("GameScreen1", null, false);
        menu._LevelLabel = Label("Level Label", menu._GameScreen1, "");
        menu._TimeLabel = Label("Time Label", menu._GameScreen1, "");
        menu._AirTimerLabel = Label("AirTimer Label", menu._GameScreen1, "");
        menu._GameScreen2 = Screen("GameScreen2", null, false);
        menu._RestartLevel = Child("RestartLevel", menu._GameScreen2).AddComponent<UIButton>();
        menu._BGPanel = Screen("BGPanel", null, true);

        GameObject rig = new GameObject("CameraRig");
        rig.AddComponent<CameraController>();
        GameObject camera = Child("Main Camera", rig);
        // Camera.main finds the camera by this tag, and Program.Show prints its position.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        menu._CameraShake = camera.AddComponent<CameraShake>();

        // Kept only as a prefab, so no Player object exists in the scene until a copy is
        // instantiated.
        GameObject bike = new GameObject("Motorcycle") { tag = "Player" };
        bike.AddComponent<Rigidbody>().mass = 10;
        bike.AddComponent<Collider>();
        bike.AddComponent<Motorcycle_Controller>();
        menu._MotorCyclePrefab = Engine.Prefab(bike);

        GameObject explosion = Engine.Prefab(new GameObject("Explosion"));
        for (int n = 1; n <= 10; n++)
        {
            GameObject level = new GameObject("Level" + n) { tag = "Level" };
            // Offsets are local to the level root, so every level is the same course: start at x
            // 0, checkpoint at 40, mine at 60, finish at 100.
            Child("StartPosition", level, new Vector3(0, 1, 0));
            GameObject spline = Child("CameraSpline", level);
            spline.AddComponent<Spline>();
            // Spline joins its children in child order, so the nodes must be added in this order.
            Child("Node0", spline, new Vector3(-20, 6, -15));
            Child("Node1", spline, new Vector3(60, 9, -15));
            Child("Node2", spline, new Vector3(140, 6, -15));
            GameObject checkpoint = Child("Checkpoint", level, new Vector3(40, 0, 0));
            checkpoint.AddComponent<Collider>();
            checkpoint.AddComponent<CheckPointController>();
            GameObject mine = Child("Mine", level, new Vector3(60, 0, 0));
            mine.AddComponent<Collider>();
            mine.AddComponent<MineController>()._Explosion = explosion;
            GameObject finish = Child("Finish", level, new Vector3(100, 0, 0));
            finish.tag = "Finish";
            finish.AddComponent<Collider>();
            // Stored under 1/Level plus the number, so Resources.Load("1/Level3") returns the
            // third level.
            Resources.prefabs["1/Level" + n] = Engine.Prefab(level);
        }

        foreach (MoreGamesButton.Platforms platform in Enum.GetValues(typeof(MoreGamesButton.Platforms)))
        {
            new GameObject("MoreGames" + platform).AddComponent<MoreGamesButton>().Platform = platform;
        }
        return menu;
    }

    private static GameObject Child(string name, GameObject parent, Vector3 localPosition = default)
    {
        GameObject g = new GameObject(name);
        // The parent setter keeps the world position, so the offset is written after parenting;
        // this places the child at localPosition, which is zero by default.
        g.transform.parent = parent?.transform;
        g.transform.localPosition = localPosition;
        return g;
    }

    private static GameObject Screen(string name, GameObject parent, bool active)
    {
        GameObject g = Child(name, parent);
        g.SetActive(active);
        Screens.Add(g);
        return g;
    }

    private static UILabel Label(string name, GameObject parent, string text)
    {
        UILabel label = Child(name, parent).AddComponent<UILabel>();
        label.text = text;
        Labels.Add(label);
        return label;
    }
}
