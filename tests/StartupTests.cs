/*
 * Drives the game's boot from Game.Start through the Splash scene to the Game scene and checks
 * what it leaves in the project container and on the splash screen. Each test starts the game
 * itself and waits for scene changes by running engine time, with a 3 second limit. The last test
 * restarts the engine while keeping prefs. It then rebuilds the project context and scene builders
 * before loading Splash, to show that the stored user and the saved static data outlive the
 * restart.
 */
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.game.ui;
using Zenject;

public class StartupTests
{
	/// <summary>
	/// Read on each access, so after Engine.Reset and CreateProjectContext it gives the new
	/// project's container rather than an old one.
	/// </summary>
	private static DiContainer Project { get { return ProjectContext.Instance.Container; } }

	[Fact]
	public void SplashLogsInFillsThePlayerAndEntersTheGameScene()
	{
		Game.Start();
		// After one frame the scene must still be Splash; the move to Game is only awaited
		// afterwards.
		Engine.Frame();
		Assert.Equal("Splash", SceneManager.GetActiveScene().name);

		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Game", 3f));
		var player = Project.Resolve<UserModel>("localplayer");
		Assert.StartsWith("guest", player.nick);
		Assert.Equal(100, player.resources["gems"].Value);
		Assert.NotEmpty(Project.Resolve<IGameDynamicModel>("localplayer").Characters);
		Assert.NotEmpty(Project.Resolve<IGameStaticModel>().Characters);
		Assert.Equal(1f, Object.FindObjectOfType<zaltanix.kernel.Kernel>().settings.GetSceneById(Game.GameSceneId).loadProgress);
	}

	[Fact]
	public void AFailedLoginShowsTheErrorAndStaysOnTheSplash()
	{
		Game.Start();
		// The server URL is changed right after Start and before any frame runs, so the login goes
		// to an address that does not answer.
		Project.Resolve<CoreServerSettings>().serverURL = "http://127.0.0.1:9/";
		Engine.RunFor(3f);

		Assert.Equal("Splash", SceneManager.GetActiveScene().name);
		var splash = Object.FindObjectOfType<SplashScreen>();
		Assert.True(splash.popupError.activeSelf);
		// The popup shows the failed call's result and error code, both 0 here, under a LOGIN
		// ERROR heading.
		Assert.Equal("LOGIN ERROR\nResult = 0\nError code = 0", splash.popupErrorText.text);
	}

	[Fact]
	public void UnlockShowsTheEnterButtonRatherThanTheErrorPopup()
	{
		Game.Start();
		Engine.Frame();
		var splash = Object.FindObjectOfType<SplashScreen>();
		// Unlock is called directly after one frame, so the enter button and error popup are
		// checked without waiting for a login.
		splash.Unlock("Ready");

		Assert.True(splash.enterButton.gameObject.activeSelf);
		Assert.False(splash.popupError.activeSelf);
	}

	[Fact]
	public void TheNextStartLogsTheStoredUserInAndKeepsTheCachedStaticData()
	{
		Game.Start();
		Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Game", 3f);
		string userId = Project.Resolve<UserModel>("localplayer").id_user;
		// A static value is changed and saved, so the next start can show whether the cached data
		// is kept or replaced.
		Project.Resolve<IGameStaticModel>().GetInApp("test_inapp").amount1 = 55555;
		Project.Resolve<IGameStaticModel>().Save();

		// Prefs survive the reset. The project context and scene builders must then be rebuilt
		// before Splash loads, in that order, as on a fresh launch.
		Engine.Reset(keepPrefs: true);
		Game.CreateProjectContext();
		SceneBuilders.Register();
		SceneManager.LoadScene("Splash");
		// Read before any frame runs, so the value can only come from the saved data; the check
		// after login shows the login did not overwrite it.
		Assert.Equal(55555, Project.Resolve<IGameStaticModel>().GetInApp("test_inapp").amount1);

		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Game", 3f));
		Assert.Equal(userId, Project.Resolve<UserModel>("localplayer").id_user);
		Assert.Equal(55555, Project.Resolve<IGameStaticModel>().GetInApp("test_inapp").amount1);
	}
}
