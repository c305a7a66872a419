/*
 * Exercises BuildingSystem's create, build, cancel, instant, collect and boost calls against one
 * player's resources and buildings. Start registers the player, fills the warehouse from the
 * dynamic model and must run before anything else. Each call changes buildings and resources
 * locally at once. Settle then lets the server's reply arrive and fails on any sync error it
 * reported. Assertions after Settle check that the reply left the local figures as they were and
 * wrote the dynamic model.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using Xunit;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Messaging;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zenject;
using static zaltanix.ErrorCodes;

/// <summary>
/// BuildingSystem as DIRingsBuildingInstaller binds it in the test scene, for a new player of the server stand-in
/// (gems 100, gold 1000; buildings MAIN, which produces nothing, GOLD, a gold_mine at level 0 never collected, and the energy, arena and summon buildings).
/// Each change is checked here, then once its call is answered, against what the server's reply left.
/// </summary>
public class BuildingSystemTests
{
	/// <summary>
	/// The project-wide container, where the message bus is resolved.
	/// </summary>
	private static DiContainer Project { get { return ProjectContext.Instance.Container; } }

	/// <summary>
	/// Error codes of every SyncErrorEvent published after Start; Settle expects none.
	/// </summary>
	private readonly List<int> _syncErrors = new List<int>();
	private BuildingSystem _system;
	private UserController _user;
	private IGameDynamicModel _dynamic;

	/// <summary>Registers a player and loads the test scene; its warehouse gets the player's buildings as TaskInitWarehouses gives them.</summary>
	private void Start()
	{
		DiContainer scene = TestPlayer.Register("TestWebEngine", "BUILDING TEST DEVICE");
		_dynamic = scene.Resolve<IGameDynamicModel>("localplayer");
		var staticModel = scene.Resolve<IGameStaticModel>();
		var warehouse = scene.Resolve<IWarehouse<Building>>();
		foreach (string id in _dynamic.Buildings)
		{
			Building building = scene.Resolve<Building>();
			building.Init(staticModel.GetBuilding(_dynamic.GetBuilding(id).templateId), _dynamic.GetBuilding(id));
			warehouse.Register(id, building);
		}
		// Pending registrations are resolved only once every building is in.
		warehouse.ResolvePending();
		_user = scene.Resolve<UserController>();
		_system = scene.Resolve<BuildingSystem>();
		// The BuildingSystem binding resolves to the same RingsBuildingSystem instance, which the
		// casts in later tests rely on.
		Assert.Same(scene.Resolve<Zaltanix.Rings.Buildings.RingsBuildingSystem>(), _system);
		_system.Init();
		Project.Resolve<IMessageBus>().Subscribe<SyncErrorEvent>(e => _syncErrors.Add(((SyncErrorEvent)e).errorCode));
	}

	/// <summary>Lets the calls sent so far be answered; the server refused none.</summary>
	private void Settle()
	{
		Engine.RunFor(1f);
		// One second of frames gives replies time to arrive; any collected error code fails the
		// test.
		Assert.Equal(new int[0], _syncErrors);
	}

	private Building Find(string id)
	{
		// Null when no building has the id.
		return _system.buildings.Find(b => b.Id == id);
	}

	[Fact]
	public void CreatingPaysTheFirstCostAndBuildsLevelZeroInItsTime()
	{
		Start();
		// The new player's five buildings are loaded.
		Assert.Equal(5, _system.buildings.Count);
		Assert.Equal(BuildingsTemplateNotFound, _system.Create("x", "no_such_template"));
		string id = _system.GetNewBuildingId("gold_mine");
		// The first new id for a template is its name followed by _1.
		Assert.Equal("gold_mine_1", id);

		Assert.Equal(BuildingsNone, _system.Create(id, "gold_mine"));
		Building building = Find(id);
		// A building under construction sits at level -1 until its build finishes.
		Assert.Equal(-1, building.Level);
		Assert.True(building.IsBuilding);
		// The first cost is 500 gold: 1000 - 500.
		Assert.Equal(500, _user.GetResourceAmount("gold"));
		Assert.Equal(BuildingsAlreadyExists, _system.Create(id, "gold_mine"));
		Assert.Equal(BuildingsBuildNotFinished, _system.FinishBuild(id));
		Settle();
		Assert.Equal(500, _user.GetResourceAmount("gold"));
		Assert.Equal(-1, _dynamic.GetBuilding(id).level);

		// Polls the build at most 30 times, 0.1 seconds apart, refreshing the system's clock each
		// time.
		for (int i = 0; i < 30 && !_system.CheckBuildCompletion(id); i++)
		{
			Engine.RunFor(0.1f);
			_system.UpdateTime();
		}
		// The server started the build when the create call reached it, while the frames of the settling second ran on.
		Engine.RunFor(2f);
		Assert.Equal(0, _system.CalculateBuildRemainingTime(id, building.Level));
		Assert.Equal(BuildingsNone, _system.FinishBuild(id));
		// Finishing moves the building from -1 to 0 and ends its build; a second finish is
		// refused.
		Assert.Equal(0, building.Level);
		Assert.False(building.IsBuilding);
		Assert.Equal(BuildingsNotBuilding, _system.FinishBuild(id));
		Settle();
		Assert.Equal(0, _dynamic.GetBuilding(id).level);

		Assert.Equal(BuildingsNone, _system.Create(_system.GetNewBuildingId("gold_mine"), "gold_mine"));
		// The second mine spends the last 500 gold, so a third can't be paid for.
		Assert.Equal(BuildingsNotEnoughResources, _system.Create(_system.GetNewBuildingId("gold_mine"), "gold_mine"));
		Settle();
		Assert.Equal(0, _user.GetResourceAmount("gold"));
	}

	[Fact]
	public void BuildingPaysTheNextLevelAndCancellingGivesItBack()
	{
		Start();
		Building gold = Find("GOLD");
		Assert.Equal(BuildingsNotFound, _system.Build("nowhere", 0));
		// Build takes the building's current level, so 1 is refused while GOLD is at 0.
		Assert.Equal(BuildingsInvalidLevel, _system.Build("GOLD", 1));
		Assert.Equal(BuildingsMaxLevel, _system.Build("MAIN", 0));
		Assert.Equal(BuildingsNotBuilding, _system.CancelBuild("GOLD"));

		Assert.Equal(BuildingsNone, _system.Build("GOLD", 0));
		Assert.True(gold.IsBuilding);
		// Upgrading GOLD from level 0 costs all 1000 gold.
		Assert.Equal(0, _user.GetResourceAmount("gold"));
		// About 60 seconds, allowing for a second or two already passed.
		Assert.InRange(_system.CalculateBuildRemainingTime("GOLD", 0), 58, 60);
		Assert.Equal(BuildingsAlreadyBuilding, _system.Build("GOLD", 0));
		Settle();
		Assert.NotEqual(0, _dynamic.GetBuilding("GOLD").buildStartTime);

		Assert.Equal(BuildingsNone, _system.CancelBuild("GOLD"));
		Assert.False(gold.IsBuilding);
		Assert.Equal(0, gold.Level);
		// Cancelling refunds the full 1000.
		Assert.Equal(1000, _user.GetResourceAmount("gold"));

		Assert.Equal(BuildingsNone, _system.Create("mine", "gold_mine"));
		// The mine took 500, leaving less than the 1000 the upgrade needs.
		Assert.Equal(BuildingsNotEnoughResources, _system.Build("GOLD", 0));
		Building mine = Find("mine");
		Assert.Equal(BuildingsNone, _system.CancelBuild("mine"));
		Assert.Equal(-1, mine.Level);
		// Cancelling a building still at level -1 removes it entirely and refunds its 500, so a
		// second cancel finds nothing.
		Assert.Null(Find("mine"));
		Assert.Equal(BuildingsNotFound, _system.CancelBuild("mine"));
		Settle();
		Assert.Equal(1000, _user.GetResourceAmount("gold"));
		Assert.Equal(0, _dynamic.GetBuilding("GOLD").buildStartTime);
		Assert.Null(_dynamic.GetBuilding("mine"));
	}

	[Fact]
	public void DoingItInstantlyAlsoPaysTheTimeInPremium()
	{
		Start();
		// 5000 gold is worth 50 premium; even a single gold costs 1, and none costs 0.
		Assert.Equal(50, _system.GetPremiumForResource("gold", 5000));
		Assert.Equal(1, _system.GetPremiumForResource("gold", 1));
		Assert.Equal(0, _system.GetPremiumForResource("gold", 0));

		Assert.Equal(BuildingsNone, _system.CreateInstantly("mine", "gold_mine"));
		Assert.Equal(0, Find("mine").Level);
		Assert.False(Find("mine").IsBuilding);
		Assert.Equal(500, _user.GetResourceAmount("gold"));
		// Creating instantly pays the 500 gold plus 5 gems for the build time.
		Assert.Equal(95, _user.GetResourceAmount("gems"));
		// The upgrade's 1000 gold is more than the 500 left.
		Assert.Equal(BuildingsNotEnoughResources, _system.BuildInstantly("GOLD", 0));
		Assert.Equal(BuildingsNotBuilding, _system.FinishBuildInstantly("GOLD"));

		// Collecting lifts gold from 500 to 10000, adding 9500.
		Assert.Equal(9500, _system.CollectResources("GOLD"));
		Assert.Equal(BuildingsNone, _system.BuildInstantly("GOLD", 0));
		Assert.Equal(1, Find("GOLD").Level);
		Assert.Equal(9000, _user.GetResourceAmount("gold"));
		// The instant upgrade costs 1000 gold and 10 gems: 10000 - 1000 = 9000 and 95 - 10 = 85.
		Assert.Equal(85, _user.GetResourceAmount("gems"));

		Assert.Equal(BuildingsNone, _system.Build("mine", 0));
		Assert.Equal(BuildingsNone, _system.FinishBuildInstantly("mine"));
		Assert.Equal(1, Find("mine").Level);
		Assert.False(Find("mine").IsBuilding);
		// The mine's upgrade takes 1000 gold, and finishing it instantly takes 10 gems.
		Assert.Equal(8000, _user.GetResourceAmount("gold"));
		Assert.Equal(75, _user.GetResourceAmount("gems"));
		Settle();
		Assert.Equal(8000, _user.GetResourceAmount("gold"));
		Assert.Equal(75, _user.GetResourceAmount("gems"));
		Assert.Equal(1, _dynamic.GetBuilding("GOLD").level);
		Assert.Equal(1, _dynamic.GetBuilding("mine").level);

		_user.AddResourceAmount("gems", -71);
		// With 4 gems the instant create can't pay its 5, and neither gold nor gems are spent.
		Assert.Equal(BuildingsNotEnoughPremium, _system.CreateInstantly("mine2", "gold_mine"));
		Assert.Equal(4, _user.GetResourceAmount("gems"));
		Assert.Equal(8000, _user.GetResourceAmount("gold"));
	}

	[Fact]
	public void CollectingAddsTheProductionUpToTheStorage()
	{
		Start();
		Assert.Equal(5000, ((Zaltanix.Rings.Buildings.RingsBuildingSystem)_system).GetMaxCapacity("gold"));
		Assert.Equal(100, ((Zaltanix.Rings.Buildings.RingsBuildingSystem)_system).GetMaxCapacity("energy"));
		// Collecting fills gold only up to the 5000 capacity: 1000 + 4000.
		Assert.Equal(4000, _system.CollectResources("GOLD"));
		Assert.Equal(5000, _user.GetResourceAmount("gold"));
		// Right after a collect nothing more has accrued; MAIN produces nothing, and an unknown id
		// gives 0.
		Assert.Equal(0, _system.CollectResources("GOLD"));
		Assert.Equal(0, _system.CollectResources("MAIN"));
		Assert.Equal(0, _system.CollectResources("nowhere"));
		Settle();
		Assert.Equal(5000, _user.GetResourceAmount("gold"));
		Assert.NotEqual(0, _dynamic.GetBuilding("GOLD").lastProductionTime);
	}

	[Fact]
	public void BoostingDoublesTheProductionForItsTime()
	{
		Start();
		Assert.Equal(BuildingsNotProducing, _system.BoostProduction("MAIN"));
		// A boost costs 1 gem and lasts an hour, 3600 seconds.
		Assert.Equal(BuildingsNone, _system.BoostProduction("GOLD"));
		Assert.True(Find("GOLD").IsBoosted);
		Assert.Equal(99, _user.GetResourceAmount("gems"));
		Assert.InRange(_system.CalculateRemainingBoostTime("GOLD"), 3598, 3600);
		Assert.Equal(BuildingsAlreadyBoosted, _system.BoostProduction("GOLD"));
		// Updating while the hour is still running keeps the boost.
		_system.UpdateBoostState("GOLD");
		Assert.True(Find("GOLD").IsBoosted);
		Settle();
		Assert.Equal(99, _user.GetResourceAmount("gems"));
		Assert.NotEqual(0, _dynamic.GetBuilding("GOLD").boostStartTime);

		// Here only: a boost that ran out half an hour after the last collect doubles that half hour.
		BuildingDynamicModel gold = _dynamic.GetBuilding("GOLD");
		// Moving the boost start back an hour makes the boost end now.
		gold.boostStartTime -= 3600;
		gold.lastProductionTime = gold.boostStartTime + 1800;
		_system.UpdateTime();
		_system.UpdateBoostState("GOLD");
		Assert.False(Find("GOLD").IsBoosted);
		// The doubled half hour adds 100 gold to the 1000.
		Assert.Equal(1100, _user.GetResourceAmount("gold"));
	}
}
