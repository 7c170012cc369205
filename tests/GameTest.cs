using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the host's GameScene through the host's own Session: typed commands, contacts,
/// Android messages and frames. What the stand-ins print is kept in Log; the game's exceptions
/// fail the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Log = new StringWriter();
    protected Session Game;

    protected PlayerController Player => Game.Player;
    protected static SaveData Save => SaveData.GetInstance();
    protected static GameData Data => GameData.GetInstance();

    protected GameTest()
    {
        Engine.Output = Log;
        PlayerPrefs.FilePath = null;
        SaveData.Instance = null;
        GameData.Instance = null;
    }

    /// <summary>Launches the game on what has been saved so far; the tutorial is done unless said.</summary>
    protected void Launch(bool tutorialDone = true, SystemLanguage language = SystemLanguage.English,
        bool adsReady = true, bool adsRewarded = true, int seed = 1)
    {
        if (tutorialDone) Save.SetTutorialComplete();
        Game = new Session(language, null, seed, adsReady, adsRewarded, keepPrefs: true);
    }

    protected void Do(params string[] commands)
    {
        foreach (string command in commands) Game.Run(command);
    }

    protected string Screen => Game.Show();

    /// <summary>The text of the scene's Text of that name.</summary>
    protected static string TextOf(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;

    /// <summary>Gives the oldest ball of that tag the number n, written as GenerateBalls writes it.</summary>
    protected static GameObject Number(string tag, int n)
    {
        GameObject ball = Session.Find(tag);
        ball.GetComponent<UnityEngine.UI.Text>().text = ball.GetComponentInChildren<TextMesh>().text = ball.GetComponentInChildren<TMPro.TextMeshPro>().text = n.ToString();
        return ball;
    }

    protected static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    public void Dispose()
    {
        Engine.Output = Console.Out;
        Assert.Empty(Engine.Errors);
    }
}
