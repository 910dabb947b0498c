// One test a job of ../shared/JOBS.md, in its order, then the rules that the jobs rest on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// By default xUnit runs one class's tests one at a time, which these need because Engine, Time,
/// Input and PlayerPrefs hold static state.
/// </summary>
public class JobTests
{
    [Fact]
    public void Move_by_the_axes_within_the_clamp()
    {
        Game();
        // Holding right is expected to move 5 units a second: 0.2 s gives x 1, and a further
        // second, which would reach 6, stops at 3, the right bound.
        Input.Hold(KeyCode.RightArrow);
        Seconds(0.2f);
        Assert.Equal(1f, Player.transform.position.x, 2);
        Seconds(1);
        Assert.Equal(3f, Player.transform.position.x);
        Input.Release(KeyCode.RightArrow);
        Input.Hold(KeyCode.S);
        Seconds(1);
        Assert.Equal(-3.5f, Player.transform.position.y);
    }

    [Fact]
    public void An_obstacle_kills_the_player_and_ends_the_game()
    {
        Game();
        NewGameManager.Instance.AddScore(7);
        var obstacle = Spawn("Obstacle", 0, 0);
        Frames(2);
        Assert.True(obstacle == null);
        Assert.False(PlayerController.Instance.isAlive);
        Assert.Equal(NewGameManager.GameState.GameOver, NewGameManager.Instance.gameState);
        // At timeScale 0, Engine.Frame adds nothing to Time.time, so timed waits and movement
        // scaled by deltaTime stop.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(7, PlayerPrefs.GetInt("HighScore", 0));
        Assert.True(Shown("GameOver"));
    }

    [Fact]
    public void Air_drains_scales_the_bubble_and_runs_out()
    {
        Game();
        var air = Player.GetComponent<PlayerBubbleScript>();
        Seconds(1);
        // Air is expected to drain 1 a second from 100, leaving 99 after the first second.
        Assert.Equal(99f, air.currAir, 1);
        Assert.Equal(3 * air.currAir / 100, Player.transform.localScale.x, 3);
        air.currAir = 0.5f;
        // A drain of 1 a second empties 0.5 air in half a second, yet the player is expected to be
        // alive after 3.3 s and dead by 3.7 s, so death comes well after the air reaches zero.
        Seconds(3.3f);
        Assert.True(PlayerController.Instance.isAlive);
        Seconds(0.4f);
        Assert.False(PlayerController.Instance.isAlive);
    }

    [Fact]
    public void Pickups_give_air_and_score()
    {
        Game();
        var air = Player.GetComponent<PlayerBubbleScript>();
        air.currAir = 50;
        var score = NewGameManager.Instance.score;
        var bubble = Spawn("AirBubble", 0, 0);
        Frames(1);
        Assert.True(bubble == null);
        // Within one frame the bubble is expected to add 30 air (50 to 80) and 5 score, and to be
        // destroyed.
        Assert.Equal(80f, air.currAir, 1);
        Assert.Equal(score + 5, NewGameManager.Instance.score);
        var noNoAir = Spawn("NoNoAir", 0, 0);
        Frames(1);
        Assert.True(noNoAir == null);
        Assert.InRange(air.currAir, 99.9f, 100);
        // Placed just above where fallen things are removed and away from the player, this clone
        // is expected to fall out within half a second.
        var fallen = Spawn("NoNoAir", 3, -6.45f);
        Seconds(0.5f);
        Assert.True(fallen == null);
    }

    [Fact]
    public void Shield_rises_takes_hits_runs_out_and_recharges()
    {
        Game();
        var shield = Shield.Instance;
        Input.Hold(KeyCode.Space);
        // Space is expected to raise the shield only after being held for between 0.4 and 0.6 s.
        Seconds(0.4f);
        Assert.False(shield.isShieldActive);
        Seconds(0.2f);
        Assert.True(shield.isShieldActive);
        Assert.True(shield.shieldVisual.activeSelf);
        // The hit needs no Rigidbody, because Engine.Step sends trigger messages between any two
        // enabled colliders within reach.
        var hit = new GameObject("Hit") { tag = "Shield" };
        hit.AddComponent<Collider>().isTrigger = true;
        Frames(1);
        // 0.6 matches one hit from a full bar: 1 - shieldDecayOnHit / maxShieldDuration = 1 - 2 /
        // 5.
        Assert.Equal(0.6f, shield.shieldBar.fillAmount, 3);
        Input.Release(KeyCode.Space);
        Frames(1);
        Assert.False(shield.shieldVisual.activeSelf);
        Seconds(0.5f);
        // Regaining 0.1 in half a second matches shieldRegenRate / maxShieldDuration = 1 / 5 = 0.2
        // of the bar a second.
        Assert.Equal(0.7f, shield.shieldBar.fillAmount, 2);
        Seconds(1.6f);

        Input.Hold(KeyCode.Space);
        Seconds(0.6f);
        // Three hits at 0.4 each would remove 1.2, so the expected 0 means the bar stops at empty,
        // and emptying it is expected to show the ran-out text.
        for (int i = 0; i < 3; i++) shield.HandleShieldHit();
        Assert.Equal(0, shield.shieldBar.fillAmount);
        Assert.Equal("Shield ran out, Cannot activate shield.", shield.shieldexpired.text);
        Input.Release(KeyCode.Space);
        Seconds(2.1f);
        Assert.Equal("", shield.shieldexpired.text);
        Input.Hold(KeyCode.Space);
        Seconds(1);
        Assert.False(shield.isShieldActive);
        Seconds(2.2f);
        Assert.True(shield.isShieldActive);
    }

    [Fact]
    public void Sea_creatures_move_their_own_ways()
    {
        Game();
        var jellyfish = Spawn("Jellyfish", -3, 2).transform;
        var turtle = Spawn("Tutle", 3, -2).transform;
        var manta = Spawn("MantaRay", -10.9f, 3).transform;
        Spawn("Urchin", 6, 5);
        Seconds(1);
        // Jellyfish and Tutle have speed 1 from Scenes, so in one second the jellyfish is expected
        // to rise from 2 to 3 and the turtle to move right from 3 to 4.
        Assert.Equal(3f, jellyfish.position.y, 1);
        Assert.Equal(4f, turtle.position.x, 1);
        // The manta is expected to go 5 to the right in a second, from -10.9 to -5.9, stay within
        // y 1 to 5, and face 180 about y.
        Assert.Equal(-5.9f, manta.position.x, 1);
        Assert.InRange(manta.position.y, 1, 5);
        Assert.Equal(180f, manta.localEulerAngles.y);
        Seconds(4);
        Assert.True(manta == null);
        // The urchin at x 6 is expected to have dropped three spikes, at x 5, 6 and 7; sorting by
        // x makes the check independent of the order they appeared in.
        var spikes = All<ObjectScript>().Where(s => s.name == "Spike(Clone)").Select(s => s.transform.position).OrderBy(p => p.x).ToArray();
        Assert.Equal(new[] { 5f, 6f, 7f }, spikes.Select(p => p.x));
        Assert.InRange(spikes[2].y, 0.9f, 1.1f);
    }

    [Fact]
    public void Spawner_drops_random_things_within_its_bounds()
    {
        Game(spawning: true);
        PlayerController.Instance.coll.enabled = false;
        var seen = new HashSet<Collider>();
        var times = new List<float>();
        for (int frame = 0; frame < 180; frame++)
        {
            Frames(1);
            // seen.Add is false for a collider already counted, so each new clone other than a
            // spike records its first-seen time once.
            foreach (var spawned in Clones().Where(c => c.name != "Spike(Clone)" && seen.Add(c)))
            {
                times.Add(Time.time);
                // The spawner stands at (0, 6, 0), so the expected box is 3 either side of it in x
                // and 2.5 above or below it in y.
                Assert.InRange(spawned.transform.position.x, -3, 3);
                Assert.InRange(spawned.transform.position.y, 3.5f, 8.5f);
                Assert.Equal("GameScene", spawned.gameObject.scene.name);
            }
        }
        Assert.NotEmpty(times);
        // Gaps between consecutive spawns are expected to fall between 0.29 and 2.52 s, the spawn
        // interval with room for frame rounding.
        foreach (var gap in times.Zip(times.Skip(1), (a, b) => b - a)) Assert.InRange(gap, 0.29f, 2.52f);
    }

    [Fact]
    public void Score_grows_speeds_gravity_and_keeps_the_high_score()
    {
        Game();
        Seconds(3.1f);
        var game = NewGameManager.Instance;
        Assert.Equal("Score: 3", Scenes.ScoreText.text);
        game.AddScore(12);
        Assert.Equal("Score: 15", Scenes.ScoreText.text);
        Seconds(1);
        // Once the score has risen, gravity y is expected near -1.1, and Engine.Step applies it to
        // every non-kinematic body.
        Assert.InRange(Physics.gravity.y, -1.11f, -1.09f);
        game.gameState = NewGameManager.GameState.GameOver;
        Frames(1);
        Assert.Equal(game.score, PlayerPrefs.GetInt("HighScore", 0));
        Canvas.LoadScene(1);
        Frames(1);
        Assert.Equal("High Score: " + game.score, Scenes.HighScoreText.text);
    }

    [Fact]
    public void Escape_pauses_and_resumes_with_the_pause_menus()
    {
        Game();
        var game = NewGameManager.Instance;
        Tap(KeyCode.Escape);
        Assert.Equal(NewGameManager.GameState.Paused, game.gameState);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("Pause"));
        Tap(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Pause"));
        Tap(KeyCode.Escape);
        Canvas.ResumeGame();
        Frames(1);
        Assert.Equal(1, Time.timeScale);
        Tap(KeyCode.Escape);
        // Opening Settings from pause and then resuming must hide Settings, and the next Escape
        // must still bring up the same Pause menu.
        Canvas.SwitchPauseMenu(Scenes.Menus["Settings"]);
        Frames(1);
        Assert.True(Shown("Settings"));
        Canvas.ResumeGame();
        Frames(1);
        Assert.False(Shown("Settings"));
        Tap(KeyCode.Escape);
        Assert.Same(Scenes.Menus["Pause"], game.pauseMenu);
        Assert.True(Shown("Pause"));
    }

    [Fact]
    public void R_restarts_and_scenes_load()
    {
        Game();
        var adviser = NewSceneAdviser.Instance;
        var first = NewGameManager.Instance;
        first.AddScore(20);
        // R is expected to replace the manager with one at score 0, while the 20 reached stays as
        // the shown high score.
        Tap(KeyCode.R);
        Frames(1);
        Assert.True(first == null);
        Assert.Equal(0, NewGameManager.Instance.score);
        Assert.Equal("High Score: 20", Scenes.HighScoreText.text);

        var canvas = Canvas;
        canvas.RestartGame();
        Frames(1);
        Assert.True(canvas == null);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        // An additive MainMenu load adds its CanvasManager beside GameScene's, two in all, and
        // leaves GameScene active, because Engine.Build changes the active scene only on a single
        // load.
        adviser.LoadSceneAdditively("MainMenu");
        Frames(1);
        Assert.Equal(2, All<CanvasManager>().Length);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        // Each MainMenu build creates a NewSceneAdviser, yet after three loads only the first
        // instance is expected, holding the index of the scene now shown.
        Canvas.LoadScene(0);
        Frames(1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(0, adviser.currSceneIndex);
        Assert.Same(adviser, NewSceneAdviser.Instance);
        Assert.Single(All<NewSceneAdviser>());
    }

    [Fact]
    public void Menus_and_settings_take_the_clicks()
    {
        Menu();
        // Index 1 is expected to be Settings, the menu that Scenes handed to the canvas after
        // Main.
        Canvas.ActivateMenu(1);
        Assert.False(Shown("Main"));
        Assert.True(Shown("Settings"));
        Canvas.SwitchMenu(Scenes.Menus["Main"]);
        Assert.True(Shown("Main"));
        Canvas.graphics.value = 2;
        Canvas.ChangeGraphicsQuality();
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Canvas.masterVol.value = -20;
        Canvas.musicVol.value = -10;
        Canvas.sfxVol.value = -5;
        Canvas.ChangeMasterVolume();
        Canvas.ChangeMusicVolume();
        Canvas.ChangeSFXVolume();
        var mixer = SettingsMenuManager.Instance.mainAudioMixer;
        var volumes = new[] { "MasterVolume", "MusicVolume", "SFXVolume" }.Select(p => mixer.GetFloat(p, out var v) ? v : 0);
        Assert.Equal(new[] { -20f, -10f, -5f }, volumes);
        Canvas.OnApplicationQuit();
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void The_first_game_flow_runs_through_GameManager_and_SceneAdviser()
    {
        // This test builds its own single scene of five panels for the older GameManager and
        // SceneAdviser, so it resets Engine itself.
        Engine.Reset();
        GameObject[] panels = null;
        Engine.AddScene("GameScene", () =>
        {
            panels = Enumerable.Range(0, 5).Select(i => new GameObject("Panel" + i)).ToArray();
            new GameObject("GameManager").AddComponent<GameManager>().scoreText = new GameObject("Score").AddComponent<Text>();
            new GameObject("SceneAdviser").AddComponent<SceneAdviser>().Set("menus", panels);
        });
        SceneManager.LoadScene(0);
        Frames(1);
        var game = GameManager.Instance;
        bool[] Panels() => panels.Select(p => p.activeSelf).ToArray();
        game.startGame();
        Assert.Equal(new[] { false, true, false, false, false }, Panels());
        Tap(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(panels[4].activeSelf);
        game.changeSettings();
        Assert.True(panels[2].activeSelf);
        Tap(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.True(panels[1].activeSelf);
        Seconds(1.1f);
        game.AddScore(4);
        Frames(1);
        // 1.1 s of play is expected to give 1 point, which with the 4 added makes Score: 5.
        Assert.Equal("Score: 5", game.scoreText.text);
        game.GameOver();
        Assert.True(panels[4].activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("HighScore", 0));
        Tap(KeyCode.R);
        Frames(1);
        Assert.True(game == null);
        Assert.True(GameManager.Instance.gameStarted);
        Assert.Equal(new[] { false, true, false, false, false }, Panels());
        SceneAdviser.Instance.LoadSceneAdditively("GameScene");
        Assert.Equal(new[] { false, false, true, false, false }, Panels());
        GameManager.Instance.quitGame();
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void Camera_eases_after_the_player()
    {
        Game();
        var camera = All<CameraFollowScript>()[0].transform;
        Assert.InRange(camera.position.z, -1, -0.5f);
        Input.Hold(KeyCode.RightArrow);
        Seconds(3);
        Assert.Equal(1.5f, camera.position.x, 2);
        Assert.Equal(-10f, camera.position.z, 2);
    }

    [Fact]
    public void Background_scrolls_and_wraps()
    {
        Game();
        var background = All<ParallaxScript>()[0].transform;
        background.position = new Vector3(0, -4.9f, 0);
        // With speed -1 from Scenes and a start at y -4.9, the background is expected to pass its
        // lower limit within 0.2 s and reappear between y 5.8 and 6.
        Seconds(0.2f);
        Assert.InRange(background.position.y, 5.8f, 6f);
    }

    [Fact]
    public void Fallen_objects_are_cleaned_up()
    {
        Game();
        var rock = Spawn("Obstacle", 3, -6.4f);
        Frames(1);
        // An obstacle at y -6.4 is expected to outlast one frame but to be removed within a second
        // as its Rigidbody falls under gravity.
        Assert.True(rock != null);
        Seconds(1);
        Assert.True(rock == null);
    }

    [Fact]
    public void Spawner_waits_for_its_minimum_score()
    {
        Game(spawning: true);
        PlayerController.Instance.coll.enabled = false;
        All<SpawnerScript>()[0].Set("minScore", 10);
        Seconds(3);
        // A score of about 3 after 3 s is below minScore 10, so nothing is expected to spawn until
        // the 10 is added.
        Assert.Empty(Clones());
        NewGameManager.Instance.AddScore(10);
        Seconds(3);
        Assert.NotEmpty(Clones());
    }
}
