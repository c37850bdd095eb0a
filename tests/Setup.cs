using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the player does, on a fresh engine: the stand-ins and the game's
/// statics are global, so they are reset first.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        UnityEngine.Random.Source = new System.Random(7);
        Restart(null);
        Model.GlobalSettingsSet = () => { };
        Model.SetGlobalSettings(new PNApiManager.SettingsApiResponse());
    }

    /// <summary>A new start of the app, its saved data in the file (or in memory).</summary>
    protected static void Restart(string prefsFile)
    {
        foreach (var t in new[] { typeof(Singleton<GameModel>), typeof(Singleton<AudioManager>) })
            t.GetField("applicationIsQuitting", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        typeof(PurchaseManager).GetField("_storeController", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Facebook.Unity.FB.Reset();
        IronSource.AdReady = true;
        Device.Events.Clear();
        Debug.Errors.Clear();
        Player.Boot(prefsFile);
    }

    protected static GameModel Model { get { return GameModel.Instance; } }
    protected static void Do(params string[] commands) { foreach (var c in commands) Player.Command(c); }
    protected static T Get<T>(string name) { return Player.Find(name).GetComponent<T>(); }
    protected static bool Shown(string name)
    {
        try { return Player.Find(name) != null; } catch (ArgumentException) { return false; }
    }
}

/// <summary>Helpers for a puzzle in play, reached as the player reaches it.</summary>
public abstract class PuzzleTest : GameTest
{
    /// <summary>Guest, Play Now, a difficulty (Button_01..04), the tutorial closed on a first game.</summary>
    protected static void Play(string difficultyButton = "Button_01")
    {
        if (EngineLoop.CurrentScene == GameController.SCENE_INTRO) Do("tap PlayAsGuestButton");
        Do("tap PlayNowButton", "tap " + difficultyButton);
        if (Shown("AdPanelWindow")) Do("tap AdPanelWindow/Button_02");
        if (Shown("TutorialWindowPanel")) Do("tap TutorialWindowPanel/ExitButton");
    }

    protected static BlocksPanel Board { get { return Get<BlocksPanel>("BlocksPanel"); } }
    protected static Box At(int i) { return Board.GetBox(i); }
    protected static string Cell(int i) { return "Block: (" + i / 27 + "," + i % 9 / 3 + ")/Box: (" + i / 9 % 3 + "," + i % 3 + ")"; }
    protected static string Solution(int i) { return GameDataManager.GetBoxSolutionValue(i); }
    protected static void Place(int i, string digit) { Do("tap " + digit, "tap " + Cell(i)); }
    protected static int Open(int from = 0) { return Enumerable.Range(from, 81 - from).First(i => At(i).BoxValue == "."); }
    protected static int OpenWithWrong(int from = 0) { return Enumerable.Range(from, 81 - from).First(i => At(i).BoxValue == "." && WrongButAllowed(i) != null); }
    protected static int OpenInBlockOf(int i) { return Enumerable.Range(0, 81).First(k => k != i && k / 27 == i / 27 && k % 9 / 3 == i % 9 / 3 && At(k).BoxValue == "."); }
    protected static bool Sees(int a, int b) { return a / 9 == b / 9 || a % 9 == b % 9 || (a / 27 == b / 27 && a % 9 / 3 == b % 9 / 3); }

    /// <summary>A digit that is not the cell's solution and not yet in its row, column or block.</summary>
    protected static string WrongButAllowed(int i)
    {
        return Enumerable.Range(1, 9).Select(d => d.ToString())
            .FirstOrDefault(d => d != Solution(i) && !Enumerable.Range(0, 81).Any(k => Sees(i, k) && At(k).BoxValue == d));
    }

    /// <summary>The secret solve, then the last open cells with the given digits (the solution by default).</summary>
    protected static void FillLast(System.Func<int, string> digit = null)
    {
        Do("key W");
        foreach (int i in Enumerable.Range(76, 5).Where(i => At(i).BoxValue == ".").ToList()) Place(i, (digit ?? Solution)(i));
    }

    protected static void CloseAchievements()
    {
        while (EngineLoop.Objects.Any(g => g.activeInHierarchy && g.name == "ExitButton" && g.transform.parent.parent?.name == "AchievementGrid"))
            Do("tap AchievementGrid/ExitButton");
    }

    /// <summary>Completed games in the history, as earlier sessions would leave them.</summary>
    protected static void Completed(int count, int from = 0)
    {
        for (int k = from; k < count; k++)
            Model.UserGames.Add("0-Easy-" + (200 + k), new GameInfoVO("Easy", (200 + k).ToString(), System.DateTime.Now.AddDays(-k - 1).ToString(),
                System.DateTime.Now.ToString(), 0, GameInfoVO.eBoxType.TEXT, k == count - 1, System.TimeSpan.FromSeconds(600 - 7 * k).ToString()) { Score = "1500" });
    }
}
