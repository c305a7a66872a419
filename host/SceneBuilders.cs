// The host's part: what each scene would hold, built when the scene loads.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using zaltanix.buildings;
using Zaltanix.Frameworks.MVC;
using zaltanix.game;
using zaltanix.game.ui;
using zaltanix.kernel;
using Zaltanix.Rings.Gameplay;
using Zaltanix.Rings.Items;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.UI;
using zaltanix.taskmanager;
using Zaltanix.Test.MVC;
using Zaltanix.Tests.Warehouses;
using zaltanix.ui;
using Zenject;

namespace Host
{
	public static class SceneBuilders
	{
		public static void Register()
		{
			SceneManager.RegisterScene("Splash", Splash);
			SceneManager.RegisterScene("Game", GameScene);
			SceneManager.RegisterScene("Map", DevScreens.MapScene);
			SceneManager.RegisterScene("Battle", BattleSceneBuilder.Build);
			SceneManager.RegisterScene(ArenaScreens.ZoneScene, ArenaScreens.SelectionZone);
			SceneManager.RegisterScene("TestTasks", TestTasks);
			SceneManager.RegisterScene("TestWebEngine", TestScene);
			SceneManager.RegisterScene("TestJson", TestScene);
			SceneManager.RegisterScene("TestWebEngineRings", TestScene);
			SceneManager.RegisterScene("TestCallBattles", TestScene);
			SceneManager.RegisterScene("TestMVC", TestMVC);
			SceneManager.RegisterScene("TestWarehouses", TestWarehouses);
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

		/// <summary>Scene 1, the game scene: its installers, the loading tasks that build the player's world, and its screens.</summary>
		public static void GameScene()
		{
			Game.CreateSceneContext(typeof(DIWarehousesInstaller), typeof(DIRingsItemInstaller), typeof(DIPlayerInstaller), typeof(DIRingsCharacterInstaller),
				typeof(DIControllerInstaller), typeof(DIRingsBuildingInstaller), typeof(DIGachaInstaller), typeof(DIItemServiceInstaller), typeof(DIInventoryServiceInstaller),
				typeof(DICharacterServiceInstaller), typeof(DIBuildingServiceInstaller), typeof(DIUIInstaller));
			Game.Create<PooledByTypeController>("PooledByTypeController");
			Bind(Game.Create<BuildingConstructorManager>("BuildingConstructorManager"));
			Bind(Game.Create<BuildingsButtonsWarehouse>("BuildingsButtonsWarehouse"));
			var manager = Game.Create<TaskManager>("TaskManager");
			manager.startOnStart = true;
			Game.CreateChild<TaskInitControllers>(manager, "TaskInitControllers");
			var warehouses = Game.CreateChild<TaskInitWarehouses>(manager, "TaskInitWarehouses");
			Game.CreateChild<TaskCreateBuildings>(manager, "TaskCreateBuildings").dependencies = new Task[] { warehouses };
			Screens.Build(manager);
		}

		/// <summary>Binds a scene object in the scene's container, as its ZenjectBinding component does.</summary>
		internal static void Bind(Component component)
		{
			component.gameObject.AddComponent<ZenjectBinding>().Components = new[] { component };
		}

		/// <summary>A scene context with the buildings, and the running test, which finds all else in the project context.</summary>
		public static void TestScene()
		{
			Game.CreateSceneContext(typeof(DIRingsBuildingInstaller), typeof(DIWarehousesInstaller));
			IntegrationTests.AddRunningTest();
		}

		/// <summary>The warehouse sample: the child-building warehouse, bound as the building warehouse, and the task that looks for it.</summary>
		public static void TestWarehouses()
		{
			Game.CreateSceneContext(typeof(DIChildWarehousesInstaller));
			var manager = Game.Create<TaskManager>("TaskManager");
			manager.startOnStart = true;
			Game.CreateChild<TestChildBuildingWarehouseTask>(manager, "TestChildBuildingWarehouseTask");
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

		/// <summary>
		/// The MVC sample: its installer, the animal and laser pools, pools by key for cats, dogs and monkeys, and
		/// buttons that run the sample and free its views. The prefabs are hidden, as a prefab is no live object.
		/// </summary>
		public static void TestMVC()
		{
			Game.CreateSceneContext(typeof(DIAnimalsInstaller));
			var test = Game.Create<TestPooledController>("TestPooledController");
			var animals = Game.Create<AnimalsController>("AnimalsController");
			var lasers = Game.Create<LaserController>("LaserController");
			test.Controller = Game.Create<PooledByTypeController>("PooledByTypeController");
			var cats = Game.CreateChild<GenericPooledController>(test.Controller, "Cat");
			var dogs = Game.CreateChild<GenericPooledController>(test.Controller, "Dog");
			var monkeys = Game.CreateChild<GenericPooledController>(test.Controller, "Monkey");
			animals.prefab = Game.CreateChild<AnimalView>(animals, "AnimalView");
			lasers.prefab = Game.CreateChild<LaserView>(lasers, "LaserView");
			cats.prefab = Game.CreateChild<CatView>(cats, "CatView").gameObject;
			dogs.prefab = Game.CreateChild<AnimalView>(dogs, "AnimalView").gameObject;
			monkeys.prefab = Game.CreateChild<AnimalView>(monkeys, "AnimalView").gameObject;
			test.GenericControllers = new[] { cats, dogs, monkeys };
			test.ByTypeControllers = new[] { test.Controller };
			test.AnimalAmount = 3;
			test.CatAmount = 2;
			test.DogAmount = 2;
			test.MonkeyAmount = 1;
			Game.Create<Button>("DoTest").onClick.AddListener(test.DoTest);
			Game.Create<Button>("FreeAllViews").onClick.AddListener(test.FreeAllViews);
			SceneFiller.Fill(SceneManager.GetActiveScene().GetRootGameObjects());
			foreach (GameObject prefab in new[] { animals.prefab.gameObject, lasers.prefab.gameObject, cats.prefab, dogs.prefab, monkeys.prefab })
				prefab.SetActive(false);
		}
	}
}
