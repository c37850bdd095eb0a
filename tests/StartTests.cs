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
    }
}
