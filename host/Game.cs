// The host's part of the Unity player for this game: the project context, the scenes and the start.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using zaltanix.coreserver;
using zaltanix.coreserver.engine;
using zaltanix.game;
using zaltanix.kernel;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Calls;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.RingsCharacter;
using Zenject;

namespace Host
{
	public static class Game
	{
		public const int SplashSceneId = 0;
		public const int GameSceneId = 1;
		public const int BattleSceneId = 3;

		/// <summary>The scenes by id, as the kernel settings asset names them.</summary>
		public static readonly SceneModel[] Scenes =
		{
			new SceneModel { id = SplashSceneId, sceneName = "Splash" },
			new SceneModel { id = GameSceneId, sceneName = "Game" },
			new SceneModel { id = 2, sceneName = "Map" },
			new SceneModel { id = BattleSceneId, sceneName = "Battle" },
		};

		private static GameServer.Server _server;

		/// <summary>The game server stand-in on this machine, started the first time it is asked for.</summary>
		public static GameServer.Server Server
		{
			get
			{
				if (_server == null)
				{
					GameServer.Server.Clock = Clock;
					_server = GameServer.Server.Start();
				}
				return _server;
			}
		}

		private static readonly long ClockStart = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		private static readonly object ClockLock = new object();
		private static float _clockBefore;
		private static float _clockLast;

		/// <summary>The server stand-in's clock: the game's time since this start, carried on across the engine's resets.</summary>
		private static long Clock()
		{
			lock (ClockLock)
			{
				float now = Time.realtimeSinceStartup;
				if (now < _clockLast)
					_clockBefore += _clockLast;
				_clockLast = now;
				return ClockStart + (long)(_clockBefore + now);
			}
		}

		/// <summary>Starts afresh: the project context, the scenes' builders, and the initial scene, loaded on the next frame.</summary>
		public static void Start()
		{
			Engine.Reset();
			CreateProjectContext();
			SceneBuilders.Register();
			SceneManager.LoadScene(Scenes.First(s => s.id == SplashSceneId).sceneName);
		}

		/// <summary>The project-wide context: the kernel with its settings, and the project installers, pointed at the server stand-in.</summary>
		public static ProjectContext CreateProjectContext()
		{
			var go = new GameObject("ProjectContext");
			go.SetActive(false);
			var context = go.AddComponent<ProjectContext>();
			var kernel = go.AddComponent<Kernel>();
			kernel.settings = ScriptableObject.CreateInstance<KernelSettings>();
			kernel.settings.scenes = Scenes.Select(s => new SceneModel { id = s.id, sceneName = s.sceneName }).ToArray();
			kernel.settings.initialSceneId = SplashSceneId;
			var kernelInstaller = go.AddComponent<DIKernelInstaller>();
			kernelInstaller.kernel = kernel;
			kernelInstaller.gameSettings = ScriptableObject.CreateInstance<GameSettings>();
			var serverInstaller = go.AddComponent<DICoreServerInstaller>();
			serverInstaller.engine = go.AddComponent<WebCallJsonEngine>();
			serverInstaller.settings = ScriptableObject.CreateInstance<CoreServerSettings>();
			serverInstaller.settings.serverURL = Server.Url;
			serverInstaller.settings.geoIpURL = Server.GeoIpUrl;
			serverInstaller.settings.signKey = GameServer.Server.SignKey;
			context.Installers.Add(kernelInstaller);
			context.Installers.Add(serverInstaller);
			var dataInstaller = go.AddComponent<DIRingsGameDataInstaller>();
			dataInstaller.ringsGameConfig = ScriptableObject.CreateInstance<RingsGameConfig>();
			context.Installers.Add(dataInstaller);
			context.Installers.Add(go.AddComponent<DIRingsServerCallsInstaller>());
			context.Installers.Add(go.AddComponent<DIRingsCharacterInstaller>());
			go.SetActive(true);
			return context;
		}

		/// <summary>A scene object with its scene context and installers, as a scene file would hold them.</summary>
		public static SceneContext CreateSceneContext(params Type[] installers)
		{
			var go = new GameObject("SceneContext");
			var context = go.AddComponent<SceneContext>();
			foreach (Type installer in installers)
				context.Installers.Add((MonoInstaller)go.AddComponent(installer));
			return context;
		}

		/// <summary>A root object holding one component.</summary>
		public static T Create<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

		/// <summary>A child object holding one component.</summary>
		public static T CreateChild<T>(Component parent, string name) where T : Component
		{
			T c = Create<T>(name);
			c.transform.SetParent(parent.transform, false);
			return c;
		}

		public static Scene ActiveScene { get { return SceneManager.GetActiveScene(); } }

		/// <summary>The component on a root object of the active scene, a hidden one too.</summary>
		public static T Root<T>() where T : Component { return ActiveScene.GetRootGameObjects().Select(r => r.GetComponent<T>()).First(c => c != null); }
	}
}
