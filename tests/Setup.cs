using System;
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
        foreach (var t in new[] { typeof(Singleton<GameModel>), typeof(Singleton<AudioManager>) })
            t.GetField("applicationIsQuitting", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        typeof(PurchaseManager).GetField("_storeController", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Facebook.Unity.FB.Reset();
        IronSource.AdReady = true;
        Device.Events.Clear();
        Debug.Errors.Clear();
        Player.Boot(null);
        Model.GlobalSettingsSet = () => { };
        Model.SetGlobalSettings(new PNApiManager.SettingsApiResponse());
    }

    protected static GameModel Model { get { return GameModel.Instance; } }
    protected static void Do(params string[] commands) { foreach (var c in commands) Player.Command(c); }
    protected static T Get<T>(string name) { return Player.Find(name).GetComponent<T>(); }
    protected static string Screen() { return Player.Show(null); }
}
