using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using zaltanix.coreserver.calls.user;
using Zenject;

/// <summary>A new player of the server stand-in, registered from a test scene of a fresh game.</summary>
public static class TestPlayer
{
	/// <summary>Starts the game afresh, loads the scene and registers a player from it; returns the scene's container.</summary>
	public static DiContainer Register(string scene, string device)
	{
		Engine.Reset();
		Game.CreateProjectContext();
		SceneBuilders.Register();
		SceneManager.LoadScene(scene);
		Engine.Frame();
		var register = ProjectContext.Instance.Container.Resolve<CallUserRegister>();
		register.device = device;
		bool registered = false;
		register.Call(c => registered = true);
		Assert.True(Engine.RunUntil(() => registered, 3f));
		return Object.FindObjectOfType<SceneContext>().Container;
	}
}
