using System;
using UnityEngine;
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
}
