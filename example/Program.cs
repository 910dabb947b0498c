// The engine's part: starts the game on the stand-in engine of stubs/ and plays a second of it for
// each line of standard input, printing what the screen shows after each second.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// Loads saved prefs, registers the scenes and queues scene 0, which is only built inside
// Engine.Frame, so one short frame runs before the first status line. Each input line then becomes
// keys held for 60 frames of 1/60 s, or CanvasManager methods invoked at once with the following
// words as arguments. After each second Status prints the scene, game, player, shield and open
// menus. The loop ends at end of input or once Application.Quit has been called.
PlayerPrefs.UseFile("prefs.txt");
Scenes.Register();
SceneManager.LoadScene(0);
Engine.Frame(1 / 60f);
Status();
string line;
while (!Application.quitCalled && (line = Console.ReadLine()) != null)
{
    // Words are keys held through the second, or CanvasManager buttons clicked at its start.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var keys = new List<KeyCode>();
    // A clicked method takes one following word per parameter by advancing i, so "LoadScene 1"
    // passes 1 and the 1 is not read as a word of its own; with no word left the argument is an
    // empty string.
    for (int i = 0; i < words.Length; i++)
    {
        var click = typeof(CanvasManager).GetMethod(words[i], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        if (Enum.GetNames<KeyCode>().Contains(words[i])) keys.Add(Enum.Parse<KeyCode>(words[i]));
        else if (click == null) Console.WriteLine("Unknown word: " + words[i]);
        else Click(click, click.GetParameters().Select(p => Argument(p.ParameterType, i + 1 < words.Length ? words[++i] : "")).ToArray());
    }
    // Held before the frames, a key is down on the first frame and held through all 60.
    keys.ForEach(Input.Hold);
    for (int frame = 0; frame < 60 && !Application.quitCalled; frame++) Engine.Frame(1 / 60f);
    keys.ForEach(Input.Release);
    Status();
}

// A bad number or an unknown menu name gives null, which Click reports instead of invoking.
object Argument(Type type, string word) =>
    type == typeof(int) ? (int.TryParse(word, out var n) ? n : null) : Scenes.Menus.GetValueOrDefault(word);

void Click(MethodInfo click, object[] arguments)
{
    var canvas = UnityEngine.Object.FindObjectsOfType<CanvasManager>().FirstOrDefault();
    if (arguments.Contains(null)) Console.WriteLine(click.Name + " needs " + click.GetParameters()[0].ParameterType.Name);
    else try { click.Invoke(canvas, arguments); }
        catch (TargetInvocationException e) { Console.WriteLine(e.InnerException.Message); }
}

void Status()
{
    var parts = new List<string> { SceneManager.GetActiveScene().name };
    var game = NewGameManager.Instance;
    if (game != null) parts.AddRange(new[] { game.gameState.ToString(), Scenes.ScoreText.text, Scenes.HighScoreText.text });
    var player = PlayerController.Instance;
    if (player != null) parts.Add($"air {player.GetComponent<PlayerBubbleScript>().currAir:F1} | player {player.transform.position}");
    if (Shield.Instance != null) parts.Add($"shield {Shield.Instance.shieldBar.fillAmount:F2}" + (Shield.Instance.isShieldActive ? " up" : ""));
    parts.Add("menus: " + string.Join(", ", Scenes.Menus.Where(m => m.Value.activeSelf).Select(m => m.Key)));
    Console.WriteLine(string.Join(" | ", parts));
}
