// The host's part: what each scene would hold, built when the scene loads.
using UnityEngine;
using UnityEngine.SceneManagement;
using zaltanix.buildings;
using zaltanix.game;
using zaltanix.game.ui;
using zaltanix.kernel;
using zaltanix.taskmanager;
using Zaltanix.Rings.Gameplay;

namespace Host
{
	public static class SceneBuilders
	{
		public static void Register()
		{
			SceneManager.RegisterScene("Splash", Splash);
			SceneManager.RegisterScene("Game", GameScene);
			SceneManager.RegisterScene("TestTasks", TestTasks);
			SceneManager.RegisterScene("TestWebEngine", TestScene);
			SceneManager.RegisterScene("TestJson", TestScene);
		}

		/// <summary>The splash: its screen, and the task manager that logs in and then enters scene 1.</summary>
		public static void Splash()
		{
			Game.CreateSceneContext();
			var splash = Game.Create<SplashScreen>("SplashScreen");
			var manager = Game.Create<TaskManager>("TaskManager");
			manager.startOnStart = true;
			var loadBundles = Game.CreateChild<TaskLoadBundles>(manager, "TaskLoadBundles");
			var refresh = Game.CreateChild<TaskRefreshSplashScreen>(manager, "TaskRefreshSplashScreen");
			var login = Game.CreateChild<TaskLogin>(manager, "TaskLogin");
			login.dependencies = new Task[] { loadBundles, refresh };
			var enter = Game.CreateChild<TaskEnterGame>(manager, "TaskEnterGame");
			enter.dependencies = new Task[] { login };
			SceneFiller.Fill(SceneManager.GetActiveScene().GetRootGameObjects());
			splash.enterButton.onClick.AddListener(splash.OnEnterButtonClick);
			splash.popupErrorText.transform.SetParent(splash.popupError.transform, false);
		}

		/// <summary>Scene 1, the game scene.</summary>
		public static void GameScene()
		{
			Game.CreateSceneContext();
		}

		/// <summary>A scene context with the buildings, and the running test, which finds all else in the project context.</summary>
		public static void TestScene()
		{
			Game.CreateSceneContext(typeof(DIRingsBuildingInstaller), typeof(TestWarehousesInstaller));
			IntegrationTests.AddRunningTest();
		}

		/// <summary>Two task managers whose tasks' dependencies make an order, for the task-manager tests.</summary>
		public static void TestTasks()
		{
			Game.CreateSceneContext();
			var manager = Game.Create<TaskManager>("TestTaskManager");
			var tasks = new TestTask[4];
			for (int i = tasks.Length - 1; i >= 0; i--)
			{
				tasks[i] = Game.CreateChild<TestTask>(manager, "TestTask" + i);
				tasks[i].taskId = i;
			}
			tasks[1].dependencies = new Task[] { tasks[0] };
			tasks[2].dependencies = new Task[] { tasks[0] };
			tasks[3].dependencies = new Task[] { tasks[1], tasks[2] };
			var cacheable = Game.Create<TaskManager>("TestTaskManagerCacheable");
			Game.CreateChild<TestTaskCacheable>(cacheable, "TestTaskCacheable");
			Game.CreateChild<TestTaskCacheableDefault>(cacheable, "TestTaskCacheableDefault");
			IntegrationTests.AddRunningTest();
		}
	}
}
