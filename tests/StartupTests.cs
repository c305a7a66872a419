using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using zaltanix.taskmanager;

public class StartupTests
{
	[Fact]
	public void SplashRunsItsTasksAndEntersTheGameScene()
	{
		Game.Start();
		Engine.Frame();
		Assert.Equal("Splash", SceneManager.GetActiveScene().name);
		var manager = Object.FindObjectOfType<TaskManager>();

		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Game", 2f));
		Assert.True(manager == null);
		Assert.Equal(1f, Object.FindObjectOfType<zaltanix.kernel.Kernel>().settings.GetSceneById(Game.GameSceneId).loadProgress);
	}
}
