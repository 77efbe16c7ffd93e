using Xunit;

public class StartTests
{
	// The start loads "_Main": the splash, the loading screen, the title, and its tap-to-start opens the menu.
	[Fact]
	public void StartReachesTheMenu()
	{
		Play.Start();
		Assert.Contains("panel: SplashPanel", Play.Screen());
		Play.Do("wait 3");
		Assert.Contains("panel: TitlePanel", Play.Screen());
		Play.Do("click TapToStart");
		string s = Play.Screen();
		Assert.Contains("panel: MenuPanel", s);
		Assert.Contains("buttons: League, Arcade, Store, Options, Credits, Tutorial, Rewards, Hint, FacebookPage", s);
	}
}
