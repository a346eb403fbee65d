using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game through the Player with fresh prefs (set by the test before the start) and
/// quits it afterwards.
/// </summary>
public sealed class Game : IDisposable
{
    public readonly Player Player = new Player();

    public Game(Action prefs = null, bool keepPrefs = false)
    {
        if (!keepPrefs) PlayerPrefs.DeleteAll();
        prefs?.Invoke();
        Player.Boot();
        Player.Settle();
    }

    /// <summary>Runs the command and returns the screen.</summary>
    public string Do(string command) => Player.Command(command);

    public string Screen => Player.Screen();

    public void Dispose() => Player.Quit();

    /// <summary>A click without the Player's settling frames, to see what happens in between.</summary>
    public static void Click(string name) =>
        UnityEngine.Object.FindObjectsOfType<Button>().First(b => b.name == name).OnPointerClick(new PointerEventData(null));

    /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
    public static bool Until(float seconds, Func<bool> condition)
    {
        for (float t = 0f; t < seconds; t += Time.deltaTime)
        {
            if (condition()) return true;
            Engine.Frame();
        }
        return condition();
    }
}
