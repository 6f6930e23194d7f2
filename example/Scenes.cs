// The host's part: builds the MainMenu and Game scenes from the game's scripts, joining them as
// Unity's scene files and inspector would.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Layers are bit positions in a mask: ground is 1 &lt;&lt; 6 = 64 and enemies 1 &lt;&lt; 7 =
    /// 128.
    /// </summary>
    public const int GroundLayer = 6;
    public const int EnemyLayer = 7;

    // An asset, so both scenes share it.
    public static readonly AudioMixer mixer = new();

    public static void Register()
    {
        // The keys must match the names passed to LoadScene; the builder runs after every object
        // of the old scene has been destroyed.
        SceneManager.builders["MainMenu"] = BuildMainMenu;
        SceneManager.builders["Game"] = BuildGame;
    }

    static void BuildMainMenu()
    {
        var menu = Make("Canvas").AddComponent<MainMenu>();
        menu.mainMenu = Make("MainMenu", menu.transform);
        menu.settingsMenu = Make("Settings", menu.transform);
        menu.credits = Make("Credits", menu.transform);
        // Play passes "Game" to this switcher, whose object carries the SceneSwitcher tag.
        SceneSwitcher switcher = Switcher();
        AddButton(menu.mainMenu, "Play", () => switcher.SwitchScene("Game"));
        AddButton(menu.mainMenu, "Settings", menu.OpenSettings);
        AddButton(menu.mainMenu, "Credits", menu.OpenCredits);
        AddButton(menu.mainMenu, "Exit", menu.ExitGame);
        AddButton(menu.settingsMenu, "Back", menu.OpenMainMenu);
        AddButton(menu.credits, "Back", menu.OpenMainMenu);

        var settings = Make("SettingsManager").AddComponent<SettingsManager>();
        var volume = Make("VolumeManager").AddComponent<VolumeManager>();
        volume.audioMixer = mixer;
        var display = Make("Text").AddComponent<SensitivityDisplay>();
        display.text = display.gameObject.AddComponent<TextMeshProUGUI>();
        // The display is made first so that DisplaySens can be a listener; AddSlider sets the
        // minimum before adding listeners, so building calls none of them.
        settings.sensSlider = AddSlider(menu.settingsMenu, "Sensitivity", 1, 1000, settings.ChangeSens, display.DisplaySens);
        // With the text under the slider, GetComponentInChildren on the slider finds it, as Status
        // does.
        display.transform.SetParent(settings.sensSlider.transform);
        // One slider serves both scripts: each change calls SettingsManager.ChangeVolume, then
        // VolumeManager.ChangeVolume, in the order given.
        settings.volumeSlider = volume.volumeSlider = AddSlider(menu.settingsMenu, "Volume", -80, 20, settings.ChangeVolume, volume.ChangeVolume);
    }

    static void BuildGame()
    {
        // The ground is 1 high and placed at y -0.5; its layer is the one that groundMask selects.
        Box(Make("Ground", null, new(0, -0.5f, 10)), new(30, 1, 50)).gameObject.layer = GroundLayer;
        Box(Make("DeathZone", null, new(0, -4, 10)), new(200, 2, 200), true).gameObject.AddComponent<DeathZone>();
        Box(Make("Wall", null, new(-8, 1.5f, 0)), new(4, 3, 1));

        // Standing at y 1, the player puts GroundCheck, at local y -1, at world y 0.
        GameObject player = Make("Player", null, new(0, 1, 0));
        player.tag = "Player";
        var movement = player.AddComponent<PlayerMovement_CharController>();
        movement.controller = player.AddComponent<CharacterController>();
        movement.controller.size = new(1, 2, 1);
        movement.speed = 5;
        movement.jumpHeight = 2;
        movement.groundMask = 1 << GroundLayer;
        movement.groundCheck = Make("GroundCheck", player.transform, new(0, -1, 0)).transform;
        movement.groundCheckRadius = 0.1f;
        movement.audio = player.AddComponent<AudioSource>();
        var health = player.AddComponent<Health>();
        health.maxHealth = 10;
        var ultimate = player.AddComponent<PlayerUltimate>();
        ultimate.ultPointsRequired = 2;
        ultimate.ultRadius = 8;
        ultimate.ultDamage = 2;
        ultimate.enemyLayerMask = 1 << EnemyLayer;

        // The holder is not a child of the player; CameraFollowPlayer is given the player's
        // transform instead.
        GameObject holder = Make("CameraHolder", null, new(0, 1.6f, 0));
        holder.AddComponent<CameraFollowPlayer>().player = player.transform;
        GameObject camera = Make("Camera", holder.transform);
        // The MainCamera tag is what Camera.main looks for.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var look = camera.AddComponent<MouseLook>();
        look.playerBody = player.transform;
        var horn = camera.AddComponent<ClownHorn>();
        horn.damage = 1;
        horn.dashSpeed = 3;
        horn.shootPoint = camera.transform;
        horn.playerController = movement;
        horn.audio = camera.AddComponent<AudioSource>();
        // The hand and book animators sit under the camera; Status prints the last trigger of
        // each.
        ultimate.leftHand = Make("LeftHand", camera.transform).AddComponent<Animator>();
        ultimate.book = Make("Book", camera.transform).AddComponent<Animator>();
        // Status finds the player's bar by the name HUD.
        AddHealthbar(Make("HUD"), health);

        var pause = Make("PauseMenuManager").AddComponent<PauseMenuManager>();
        pause.pauseMenu = Make("Pause");
        pause.mouse = look;
        // The same mixer object as the main menu's, so a volume set there carries over.
        pause.mixer = mixer;
        AddButton(pause.pauseMenu, "Resume", pause.Resume);
        AddButton(pause.pauseMenu, "Exit", pause.Exit);
        pause.sensSlider = AddSlider(pause.pauseMenu, "Sensitivity", 1, 1000, pause.ChangeSens);
        pause.volumeSlider = AddSlider(pause.pauseMenu, "Volume", -80, 20, pause.ChangeVolume);

        var game = Make("GameManager").AddComponent<GameManager>();
        // Hidden from the start, so Find("Death") misses it until it is shown; the player's
        // Health.death is wired to ShowDeathScreen.
        game.deathScreen = Make("Death");
        game.deathScreen.SetActive(false);
        AddButton(game.deathScreen, "Retry", game.ReloadScene);
        health.death.AddListener(game.ShowDeathScreen);
        // Loading Game destroyed the menu's switcher along with every other object, so this scene
        // makes its own.
        Switcher();

        var zone = Make("Zone", null, new(0, 2, 25)).AddComponent<Zone>();
        Box(zone.gameObject, new(16, 4, 12), true);
        zone.closingSpeed = 1;
        zone.sphereScale = 20;
        zone.SpawnInterval = 1;
        zone.enemyCount = 2;
        // Kept inactive as a prefab; Instantiate copies it along with its Barrier material, and
        // the top-level copy is named Barrier(Clone).
        zone.sphere = Prefab("Barrier");
        zone.sphere.AddComponent<Renderer>().materials = new[] { new Material("Barrier") };
        zone.sphereSpawnPoint = Make("SphereSpawnPoint", null, new(0, 0, 25)).transform;
        // Point puts every point at y 1; the two spawn points lie at z 29, 5 to either side of x
        // 0.
        zone.enemySpawnPoints = new[] { Point("SpawnPoint", -5, 29), Point("SpawnPoint", 5, 29) };
        zone.islandCenter = Point("IslandCenter", 0, 25);
        GameObject island = Make("Island", null, new(0, 0, 25));
        island.AddComponent<MaterialPropertyBlock>();
        zone.environmentToFade = new[] { island.AddComponent<Renderer>() };
        // The island's renderer; Status reads _Progress from its property block.
        zone.environmentToFade[0].materials = new[] { new Material("Island") };
        // PathA runs through (-4,22), (4,22) and (4,26); PathB runs through (4,28), (-4,28) and
        // (-4,24).
        zone.enemyPb = Enemy(AddPath("PathA", -4, 22, 4, 22, 4, 26), AddPath("PathB", 4, 28, -4, 28, -4, 24));
    }

    static GameObject Enemy(params path[] paths)
    {
        // Built inactive as a prefab, with tag Enemy and the enemy layer; each Instantiate copy
        // keeps both.
        GameObject enemy = Prefab("Enemy");
        enemy.tag = "Enemy";
        enemy.layer = EnemyLayer;
        Box(enemy, new(1, 2, 1));
        var health = enemy.AddComponent<Health>();
        health.maxHealth = 3;
        var manager = enemy.AddComponent<EnemyStateManager>();
        manager.agent = enemy.AddComponent<NavMeshAgent>();
        manager.agent.stoppingDistance = 0.3f;
        manager.health = health;
        manager.pathList = paths;
        manager.newPointThreshold = 0.5f;
        manager.playerBehindDetectionThreshold = 4;
        manager.playerInFrontDetectionThreshold = 12;
        manager.dotProductThreshold = 5;
        manager.enemyShootDistanceThreshold = 8;
        manager.enemyLoosePlayerThreshold = 15;
        manager.shootPeriod = 1;
        manager.happyFaces = new[] { new Texture { name = "HappyFace0" }, new Texture { name = "HappyFace1" } };

        // A top-level prefab of its own, not under the enemy, so every enemy copy refers to this
        // one prefab rather than to a copy of it.
        GameObject projectile = Prefab("Projectile");
        Box(projectile, new(0.2f, 0.2f, 0.2f));
        projectile.AddComponent<Rigidbody>();
        var shot = projectile.AddComponent<Projectile>();
        shot.force = 10;
        shot.impact = Prefab("Impact");
        // PlayClipAtPoint destroys its sound object after this length, 0.5 s of game time.
        shot.blop = new AudioClip { name = "Blop", length = 0.5f };
        manager.projectile = projectile;

        Make("HeadLevel", enemy.transform, new(0, 0.8f, 0));
        manager.shootPos = Make("ShootPos", enemy.transform, new(0, 0.5f, 1)).transform;
        GameObject model = Make("Model", enemy.transform);
        model.AddComponent<Animator>();
        // Body comes first, then Face; Status finds the face as "Face (Instance)" once the
        // renderer has copied its materials.
        model.AddComponent<Renderer>().materials = new[] { new Material("Body"), new Material("Face") };
        // Sits 2.5 above the enemy's origin and gets its own Healthbar bound to this enemy's
        // Health.
        manager.healthbar = Make("Healthbar", enemy.transform, new(0, 2.5f, 0));
        manager.healthbar.AddComponent<LookAtPlayer>();
        AddHealthbar(manager.healthbar, health);
        return enemy;
    }

    static GameObject Make(string name, Transform parent = null, Vector3 position = default)
    {
        var gameObject = new GameObject(name);
        // SetParent comes first, so the position set next is relative to the parent; with no
        // parent, it is a world position.
        gameObject.transform.SetParent(parent);
        gameObject.transform.localPosition = position;
        return gameObject;
    }

    static GameObject Prefab(string name)
    {
        GameObject prefab = Make(name);
        // Inactive objects are skipped by Find, FindObjectsOfType and the frame loop, so the
        // prefab itself never gets Start or Update; Instantiate activates its copy.
        prefab.SetActive(false);
        return prefab;
    }

    static Collider Box(GameObject gameObject, Vector3 size, bool isTrigger = false)
    {
        var box = gameObject.AddComponent<Collider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    static Transform Point(string name, float x, float z)
    {
        return Make(name, null, new(x, 1, z)).transform;
    }

    static path AddPath(string name, params float[] xz)
    {
        var path = Make(name).AddComponent<path>();
        // Each pair of values gives one point's x and z; an odd count drops the last value through
        // integer division, so 7 values give 3 points.
        path.points = new Transform[xz.Length / 2];
        for (int i = 0; i < path.points.Length; i++)
        {
            path.points[i] = Point("Point" + i, xz[2 * i], xz[2 * i + 1]);
            // SetParent keeps the world position, so the points stay where Point put them.
            path.points[i].SetParent(path.transform);
        }
        return path;
    }

    static SceneSwitcher Switcher()
    {
        GameObject switcher = Make("SceneSwitcher");
        switcher.tag = "SceneSwitcher";
        return switcher.AddComponent<SceneSwitcher>();
    }

    static void AddButton(GameObject panel, string name, UnityAction onClick)
    {
        // The button is named after its label, which is the name "click" matches.
        Make(name, panel.transform).AddComponent<Button>().onClick.AddListener(onClick);
    }

    // The slider starts at its minimum, as saved in the scene, so the saved settings that Start
    // loads reach its listeners.
    static Slider AddSlider(GameObject panel, string name, float min, float max, params UnityAction[] onValueChanged)
    {
        var slider = Make(name, panel.transform).AddComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        // Runs before any listener is added, so this first change calls nothing.
        slider.value = min;
        Array.ForEach(onValueChanged, slider.onValueChanged.AddListener);
        return slider;
    }

    static void AddHealthbar(GameObject bar, Health health)
    {
        var healthbar = bar.AddComponent<Healthbar>();
        healthbar.health = health;
        // The bar's Slider and Image sit on the same object as its Healthbar; Status reads both.
        healthbar.slider = bar.AddComponent<Slider>();
        healthbar.face = bar.AddComponent<Image>();
        healthbar.lowFace = new Sprite { name = "LowFace" };
        healthbar.veryLowFace = new Sprite { name = "VeryLowFace" };
    }
}
