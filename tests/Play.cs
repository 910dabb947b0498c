// Plays the game as example/ does: its scenes on the stand-in engine, frame by frame.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // The main menu, as example/ starts it.
    public static void Menu()
    {
        Engine.Reset();
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
        Frames(1);
    }

    // From the main menu into GameScene, with the spawner off unless asked for.
    public static void Game(bool spawning = false)
    {
        Menu();
        Canvas.LoadScene(1);
        Frames(1);
        Object.FindObjectsOfType<SpawnerScript>()[0].enabled = spawning;
    }

    public static CanvasManager Canvas => Object.FindObjectsOfType<CanvasManager>()[0];
    public static GameObject Player => PlayerController.Instance.gameObject;

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame(1 / 60f);
    }

    public static void Seconds(float seconds) => Frames((int)(seconds * 60));

    public static void Tap(KeyCode key)
    {
        Input.Hold(key);
        Frames(1);
        Input.Release(key);
    }

    public static GameObject Spawn(string prefab, float x, float y) =>
        Object.Instantiate(Scenes.Prefabs[prefab], new Vector3(x, y, 0), Quaternion.identity);

    public static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();

    public static Collider[] Clones() => All<Collider>().Where(c => c.name.EndsWith("(Clone)")).ToArray();

    public static bool Shown(string menu) => Scenes.Menus[menu].activeSelf;
}
