using UnityEngine;
using Xunit;

public class StartUpTests : GameTest
{
	[Fact]
	public void Job01_StartUp_LogoFadesToTheMainMenu()
	{
		StartGame();
		AssertNoErrors();
		Assert.Equal("Logo", Application.loadedLevelName);
		Assert.NotNull(MainMenu.Instance);
	}
}
