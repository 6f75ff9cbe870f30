using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void PrivacyPolicyShowsOnFirstLaunchOnlyUntilAccepted()
	{
		string save = Launcher.NewSave();
		Scene scene = Launcher.Start(save);
		Assert.True(scene.gameState.privacyPolicy.enabled);
		Assert.False(scene.gameState.start.enabled);

		Launcher.Do("wait 1", "tap Accept");
		Assert.True(PlayerPrefs.HasKey("AcceptedPolicy"));
		Assert.False(scene.gameState.privacyPolicy.enabled);
		Assert.True(scene.gameState.start.enabled);

		scene = Launcher.Start(save);
		Assert.False(scene.gameState.privacyPolicy.enabled);
		Assert.Contains("[Level Select]", Program.Screen());
	}
}
