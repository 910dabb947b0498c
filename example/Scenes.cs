// The engine's part: builds the game's two scenes in code, as the engine loads them from its scene
// files, filling the fields that a scene sets.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// AddScene keeps build order, so MainMenu is scene 0 and GameScene scene 1, the indices that
/// LoadScene calls use.
/// </summary>
public static class Scenes
{
    // The loaded scene's menus by name, and the game's score texts and falling things.
    public static readonly Dictionary<string, GameObject> Menus = new Dictionary<string, GameObject>();
    /// <summary>
    /// Prefabs is emptied and refilled by each GameScene build.
    /// </summary>
    public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();
    public static TextMeshProUGUI ScoreText, HighScoreText;

    public static void Register()
    {
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("GameScene", GameScene);
    }

    static void MainMenu()
    {
        // Menus is static and shared by both scenes, so it is emptied first; otherwise a GameScene
        // load would keep MainMenu's Main entry.
        Menus.Clear();
        new GameObject("SceneAdviser").AddComponent<NewSceneAdviser>();
        Menu("Main", true);
        Settings();
    }

    static void GameScene()
    {
        Menus.Clear();
        ScoreText = Ui<TextMeshProUGUI>("Score");
        HighScoreText = Ui<TextMeshProUGUI>("HighScore");
        // Set throws if no field of that name exists on the class or its bases, because First
        // finds no match.
        var manager = new GameObject("GameManager").AddComponent<NewGameManager>()
            .Set("scoreText", ScoreText).Set("highScoreText", HighScoreText);
        manager.pauseMenu = Menu("Pause", false);
        manager.gameOverMenu = Menu("GameOver", false);
        Settings();

        var player = new GameObject("Player");
        player.AddComponent<PlayerController>().Set("_rbPlayerCollision", player.AddComponent<Rigidbody>());
        // Kinematic, so Engine.Step applies no gravity to the player.
        player.GetComponent<Rigidbody>().isKinematic = true;
        player.AddComponent<PlayerBubbleScript>();
        player.AddComponent<PlayerEffects>();
        // Contacts use the radius times the absolute x scale, so the player's reach changes with
        // its scale.
        player.AddComponent<Collider>().radius = 0.3f;

        var shield = new GameObject("Shield").AddComponent<Shield>();
        shield.maxShieldDuration = 5;
        shield.shieldRegenRate = 1;
        shield.shieldDecayOnHit = 2;
        shield.shieldBar = Ui<Image>("ShieldBar");
        shield.shieldVisual = new GameObject("ShieldVisual");
        shield.shieldexpired = Ui<TextMeshProUGUI>("ShieldText");

        Prefabs.Clear();
        Falling("Obstacle", "Obstacle").AddComponent<ObjectScript>();
        Falling("NoNoAir", "Untagged").AddComponent<NoNoAir>();
        Falling("AirBubble", "Untagged").AddComponent<AirBubble>();
        Creature<Jellyfish>().Set("speed", 1f);
        Creature<Tutle>().Set("speed", 1f);
        Creature<MantaRay>();
        var urchin = Creature<Urchin>().Set("spawnTimer", 1f);
        // The spawner stands at y 6 and gets a copy of Prefabs made here: Obstacle, NoNoAir,
        // AirBubble and the four creatures. Spike is added afterwards, so it is not among the
        // spawner's choices.
        new GameObject("Spawner").AddComponent<SpawnerScript>().Set("prefabs", Prefabs.Values.ToArray())
            .transform.position = new Vector3(0, 6, 0);
        urchin.spikePrefab = Falling("Spike", "Obstacle");
        urchin.spikePrefab.AddComponent<ObjectScript>();

        new GameObject("Camera").AddComponent<CameraFollowScript>().Set("target", player.transform);
        new GameObject("Background").AddComponent<ParallaxScript>().Set("speed", -1f);
    }

    // A settings menu with its dropdown and sliders, the SettingsMenuManager with its mixer, and a
    // CanvasManager for the scene's menus.
    static void Settings()
    {
        new GameObject("SettingsMenuManager").AddComponent<SettingsMenuManager>().mainAudioMixer =
            new AudioMixer("MasterVolume", "MusicVolume", "SFXVolume");
        Menu("Settings", false);
        // The canvas gets every menu made so far in this scene, so Settings must be made first:
        // Main and Settings in MainMenu, and Pause, GameOver and Settings in GameScene, in the
        // order they were added.
        var canvas = new GameObject("Canvas").AddComponent<CanvasManager>().Set("menus", Menus.Values.ToArray());
        canvas.graphics = Ui<TMP_Dropdown>("Graphics");
        canvas.masterVol = Ui<Slider>("MasterVolume");
        canvas.musicVol = Ui<Slider>("MusicVolume");
        canvas.sfxVol = Ui<Slider>("SFXVolume");
    }

    static GameObject Menu(string name, bool shown)
    {
        var menu = new GameObject(name);
        menu.SetActive(shown);
        // A menu with an existing name replaces that entry.
        return Menus[name] = menu;
    }

    /// <summary>
    /// Each UI element is a separate GameObject holding one component of type T.
    /// </summary>
    static T Ui<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    static GameObject Falling(string name, string tag)
    {
        var prefab = Engine.Prefab(name);
        prefab.tag = tag;
        prefab.AddComponent<Collider>();
        prefab.AddComponent<Rigidbody>();
        return Prefabs[name] = prefab;
    }

    static T Creature<T>() where T : EnemyBase, new()
    {
        // The prefab is named after the class, so lookups and clone names use class names as
        // written, such as Tutle.
        var prefab = Engine.Prefab(typeof(T).Name);
        prefab.tag = "Obstacle";
        prefab.AddComponent<Collider>();
        // Returns the component so that a Set call can chain on it. Unlike Falling, a creature
        // gets a collider but no Rigidbody.
        return (Prefabs[prefab.name] = prefab).AddComponent<T>();
    }
}
