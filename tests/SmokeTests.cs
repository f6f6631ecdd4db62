using UnityEngine;
using Xunit;

public class SmokeTests : GameTest
{
	[Fact]
	public void TitleMenuOpensOnItsMainPanel()
	{
		Run("TitleMenu", "1");
		Assert.Equal("Main Panel", Get<UIPanelManager>("PanelManager").CurrentPanel.name);
	}
}
