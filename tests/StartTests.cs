/*
 * Checks that start-up lands on the intro scene with sign-in and guest buttons, billing
 * initialised and no errors, then that the intro scene loaded alone still shows its guest button.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartShowsIntroWithSignInAndGuest()
    {
        Assert.Equal(GameController.SCENE_INTRO, EngineLoop.CurrentScene);
        Assert.NotNull(Get<UIButton>("FBLoginButton"));
        Assert.NotNull(Get<UIButton>("PlayAsGuestButton"));
        Assert.Contains("[billing] initialised: REMOVE_ADS", Device.Events);
        Assert.Empty(Debug.Errors);

        // The intro scene opened without MainScene (no game controller) still sets itself up.
        EngineLoop.Reset();
        Scenes.Register();
        EngineLoop.LoadScene(GameController.SCENE_INTRO);
        Player.Run(Player.SETTLE);
        // An alpha of 1 means the guest button has fully faded in once the settle run ends.
        Assert.Equal(1, Get<TweenAlpha>("PlayAsGuestButton").value);
        Assert.Empty(Debug.Errors);
    }
}
