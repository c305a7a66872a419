using System;
using System.Collections.Generic;
using System.Linq;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Messaging;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.buildingservice;
using zaltanix.coreserver.controllers;
using Zenject;
using static zaltanix.ErrorCodes;

namespace zaltanix.buildings
{
    /// <summary>
    /// Creates, builds, boosts and collects from the player's buildings. Each change is checked
    /// and made here at once, then sent to the server, whose reply brings its own figures; a
    /// refused change is told as a SyncErrorEvent. Times are the server's, in seconds since 1970.
    /// </summary>
    public class BuildingSystem
    {
        /// <summary>
        /// The buildings in the warehouse, as Init found them, with those created since.
        /// </summary>
        public List<Building> buildings = new List<Building>();

        [Inject]
        private IWarehouse<Building> _warehouse;
        [Inject]
        private IGameStaticModel _gameStaticModel;
        [Inject(Id = "localplayer")]
        private IGameDynamicModel _gameDynamicModel;
        [Inject]
        private UserController _userController;
        [Inject]
        private ServerTimeController _serverTime;
        [Inject]
        private CallFactory _callFactory;
        [Inject]
        private IMessageBus _messageBus;
        [Inject]
        private DiContainer _container;

        private int _currentTime;
        private string _premiumResourceId;

        public void Init()
        {
            _premiumResourceId = _gameStaticModel.GetPremiumResourceId();
            buildings.Clear();
            buildings.AddRange(_warehouse);
            UpdateTime();
        }

        /// <summary>
        /// Reads the clock that the remaining times and completion checks use until the next call.
        /// </summary>
        public void UpdateTime()
        {
            _currentTime = _serverTime.GetServerTimestamp();
        }

        public bool CheckBuildCompletion(string id)
        {
            Building building = _warehouse.Find(id);
            return building != null && building.IsBuilding && CalculateBuildRemainingTime(id, building.Level) <= 0;
        }

        /// <summary>
        /// A boost that has run out ends with a collect, so that its doubled part is counted.
        /// </summary>
        public void UpdateBoostState(string id)
        {
            Building building = _warehouse.Find(id);
            if (building != null && building.IsBoosted && CalculateRemainingBoostTime(id) <= 0)
            {
                CollectResources(id);
            }
        }

        /// <summary>
        /// Seconds left of the running build from that level to the next; 0 when none runs.
        /// </summary>
        public int CalculateBuildRemainingTime(string id, int level)
        {
            Building building = _warehouse.Find(id);
            if (building == null || !building.IsBuilding)
            {
                return 0;
            }
            int endTime = building.DynamicModel.buildStartTime + ByLevel(building.StaticModel.build_time, level + 1);
            return Math.Max(0, endTime - _currentTime);
        }

        public int CalculateRemainingBoostTime(string id)
        {
            Building building = _warehouse.Find(id);
            if (building == null || !building.IsBoosted)
            {
                return 0;
            }
            return Math.Max(0, building.DynamicModel.boostStartTime + building.StaticModel.boost_time - _currentTime);
        }

        /// <summary>
        /// Ends a build whose time is up: the building reaches the next level.
        /// </summary>
        public int FinishBuild(string id)
        {
            Building building;
            int error = FindRunningBuild(id, out building);
            if (error != BuildingsNone)
            {
                return error;
            }
            if (CalculateBuildRemainingTime(id, building.Level) > 0)
            {
                return BuildingsBuildNotFinished;
            }
            CompleteBuild(building);
            Send(_callFactory.Create<CallFinishLevelUp>(), id);
            return BuildingsNone;
        }

        /// <summary>
        /// The template id followed by the first free number, e.g. "gold_mine_1".
        /// </summary>
        public string GetNewBuildingId(string templateId)
        {
            int number = 1;
            while (_gameDynamicModel.GetBuilding(templateId + "_" + number) != null)
            {
                number++;
            }
            return templateId + "_" + number;
        }

        /// <summary>
        /// Pays the template's first cost and starts building it from level -1 to 0.
        /// </summary>
        public int Create(string id, string templateId)
        {
            return Create(id, templateId, false, null);
        }

        /// <summary>
        /// Pays the template's first cost and the premium price of its build time; the building is
        /// at level 0 at once.
        /// </summary>
        public int CreateInstantly(string id, string templateId)
        {
            return Create(id, templateId, true, null);
        }

        /// <summary>
        /// Pays the cost of the next level and starts building it; level is the building's current
        /// one.
        /// </summary>
        public int Build(string id, int level)
        {
            return Build(id, level, false);
        }

        /// <summary>
        /// Pays the cost of the next level and the premium price of its build time; the building is
        /// at the next level at once.
        /// </summary>
        public int BuildInstantly(string id, int level)
        {
            return Build(id, level, true);
        }

        /// <summary>
        /// Stops the running build and gives its cost back; a building that was being created is
        /// removed.
        /// </summary>
        public int CancelBuild(string id)
        {
            Building building;
            int error = FindRunningBuild(id, out building);
            if (error != BuildingsNone)
            {
                return error;
            }
            int level = building.Level + 1;
            _userController.AddResourceAmount(building.StaticModel.build_resource_1[level], building.StaticModel.build_cost_1[level]);
            building.DynamicModel.buildStartTime = 0;
            if (building.Level < 0)
            {
                _warehouse.Unregister(id);
                _gameDynamicModel.RemoveBuilding(id);
                buildings.Remove(building);
            }
            Send(_callFactory.Create<CallCancelLevelUp>(), id);
            return BuildingsNone;
        }

        /// <summary>
        /// Ends the running build now for the premium price of the time it has left.
        /// </summary>
        public int FinishBuildInstantly(string id)
        {
            Building building;
            int error = FindRunningBuild(id, out building);
            if (error != BuildingsNone)
            {
                return error;
            }
            int price = GetBuildTimePrice(building.StaticModel, building.Level + 1, CalculateBuildRemainingTime(id, building.Level));
            if (price > _userController.GetResourceAmount(_premiumResourceId))
            {
                return BuildingsNotEnoughPremium;
            }
            Pay(_premiumResourceId, price);
            CompleteBuild(building);
            Send(_callFactory.Create<CallFinishLevelUpInstantly>(), id);
            return BuildingsNone;
        }

        /// <summary>
        /// Adds what the building produced since the last collect: resource_production an hour at
        /// its level, twice that during a boost, up to the storage of the resource. Returns the
        /// amount added; nothing is sent while less than one unit is produced and no boost ends.
        /// </summary>
        public int CollectResources(string id)
        {
            UpdateTime();
            Building building = _warehouse.Find(id);
            if (building == null || !IsProducing(building))
            {
                return 0;
            }
            BuildingDynamicModel data = building.DynamicModel;
            string resource = building.StaticModel.resource_produced[building.Level];
            int seconds = Math.Max(0, _currentTime - data.lastProductionTime);
            bool boostEnded = false;
            if (building.IsBoosted)
            {
                int boostEnd = data.boostStartTime + building.StaticModel.boost_time;
                seconds += Math.Max(0, Math.Min(_currentTime, boostEnd) - Math.Max(data.lastProductionTime, data.boostStartTime));
                boostEnded = boostEnd <= _currentTime;
            }
            long produced = (long)building.StaticModel.resource_production[building.Level] * seconds / 3600;
            if (produced == 0 && !boostEnded)
            {
                return 0;
            }
            int amount = (int)Math.Max(0, Math.Min(produced, GetCapacity(resource) - _userController.GetResourceAmount(resource)));
            if (produced > 0)
            {
                data.lastProductionTime = _currentTime;
            }
            if (boostEnded)
            {
                data.boostStartTime = 0;
            }
            _userController.AddResourceAmount(resource, amount);
            Send(_callFactory.Create<CallCollect>(), id);
            return amount;
        }

        /// <summary>
        /// Doubles the building's production for its boost_time, for the premium price of the
        /// production it adds.
        /// </summary>
        public int BoostProduction(string id)
        {
            Building building;
            if (!FindBuilding(id, out building))
            {
                return BuildingsNotFound;
            }
            if (!IsProducing(building) || building.StaticModel.boost_time <= 0)
            {
                return BuildingsNotProducing;
            }
            if (building.IsBoosted)
            {
                return BuildingsAlreadyBoosted;
            }
            int extra = (int)((long)building.StaticModel.resource_production[building.Level] * building.StaticModel.boost_time / 3600);
            int price = GetPremiumForResource(building.StaticModel.resource_produced[building.Level], extra);
            if (price > _userController.GetResourceAmount(_premiumResourceId))
            {
                return BuildingsNotEnoughPremium;
            }
            Pay(_premiumResourceId, price);
            building.DynamicModel.boostStartTime = _currentTime;
            Send(_callFactory.Create<CallBoost>(), id);
            return BuildingsNone;
        }

        /// <summary>
        /// What the server's User/ConvertResource takes for that amount: amount times the
        /// resource's premium_price, rounded up, and at least 1; 0 for no amount.
        /// </summary>
        public int GetPremiumForResource(string resource, int amount)
        {
            if (amount <= 0 || !_gameStaticModel.Resources.Contains(resource))
            {
                return 0;
            }
            decimal price = (decimal)_gameStaticModel.GetResource(resource).premium_price;
            return (int)Math.Max(1m, Math.Ceiling(amount * price));
        }

        /// <summary>
        /// The storage of a resource: the resource_storage, at their level, of the built buildings
        /// that produce it there, or else the resource's capacity.
        /// </summary>
        protected int GetCapacity(string resource)
        {
            bool found = false;
            int capacity = 0;
            foreach (string id in _gameDynamicModel.Buildings)
            {
                BuildingDynamicModel data = _gameDynamicModel.GetBuilding(id);
                if (data.level < 0 || !_gameStaticModel.Buildings.Contains(data.templateId))
                {
                    continue;
                }
                BuildingStaticModel template = _gameStaticModel.GetBuilding(data.templateId);
                if (template.resource_produced.Length == 0 || template.resource_produced[Math.Min(data.level, template.resource_produced.Length - 1)] != resource)
                {
                    continue;
                }
                found = true;
                if (template.resource_storage.Length > 0)
                {
                    capacity += template.resource_storage[Math.Min(data.level, template.resource_storage.Length - 1)];
                }
            }
            if (found || !_gameStaticModel.Resources.Contains(resource))
            {
                return capacity;
            }
            return _gameStaticModel.GetResource(resource).capacity;
        }

        /// <summary>
        /// Creates the building and sends the call given, or else the building service's create call
        /// of its template.
        /// </summary>
        protected int Create(string id, string templateId, bool instantly, CallBuildingsBase call)
        {
            UpdateTime();
            if (!_gameStaticModel.Buildings.Contains(templateId))
            {
                return BuildingsTemplateNotFound;
            }
            if (_gameDynamicModel.GetBuilding(id) != null)
            {
                return BuildingsAlreadyExists;
            }
            BuildingStaticModel template = _gameStaticModel.GetBuilding(templateId);
            int error = PayBuild(template, 0, instantly);
            if (error != BuildingsNone)
            {
                return error;
            }
            BuildingDynamicModel data = new BuildingDynamicModel();
            data.id = id;
            data.templateId = templateId;
            data.level = instantly ? 0 : -1;
            data.lastProductionTime = instantly ? _currentTime : 0;
            data.buildStartTime = instantly ? 0 : _currentTime;
            _gameDynamicModel.SetBuilding(id, data);
            Building building = _container.Resolve<Building>();
            building.Init(template, data);
            _warehouse.RegisterAndResolve(id, building);
            buildings.Add(building);
            if (call == null)
            {
                if (instantly)
                {
                    CallCreateInstantly create = _callFactory.Create<CallCreateInstantly>();
                    create.StaticId = templateId;
                    call = create;
                }
                else
                {
                    CallCreate create = _callFactory.Create<CallCreate>();
                    create.StaticId = templateId;
                    call = create;
                }
            }
            Send(call, id);
            return BuildingsNone;
        }

        private int Build(string id, int level, bool instantly)
        {
            Building building;
            if (!FindBuilding(id, out building))
            {
                return BuildingsNotFound;
            }
            if (level != building.Level)
            {
                return BuildingsInvalidLevel;
            }
            if (building.IsBuilding)
            {
                return BuildingsAlreadyBuilding;
            }
            if (level + 1 >= building.StaticModel.build_cost_1.Length)
            {
                return BuildingsMaxLevel;
            }
            int error = PayBuild(building.StaticModel, level + 1, instantly);
            if (error != BuildingsNone)
            {
                return error;
            }
            if (instantly)
            {
                building.DynamicModel.level = level + 1;
                Send(_callFactory.Create<CallLevelUpInstantly>(), id);
            }
            else
            {
                building.DynamicModel.buildStartTime = _currentTime;
                Send(_callFactory.Create<CallLevelUp>(), id);
            }
            return BuildingsNone;
        }

        /// <summary>
        /// Reads the clock and finds the building; false when there is none of that id.
        /// </summary>
        private bool FindBuilding(string id, out Building building)
        {
            UpdateTime();
            building = _warehouse.Find(id);
            return building != null;
        }

        /// <summary>
        /// Finds a building with a build running: BuildingsNotFound or BuildingsNotBuilding when
        /// there is none, else BuildingsNone.
        /// </summary>
        private int FindRunningBuild(string id, out Building building)
        {
            if (!FindBuilding(id, out building))
            {
                return BuildingsNotFound;
            }
            return building.IsBuilding ? BuildingsNone : BuildingsNotBuilding;
        }

        /// <summary>
        /// Takes the cost of building that level and, done instantly, the premium price of its
        /// whole build time, if the player has both.
        /// </summary>
        private int PayBuild(BuildingStaticModel template, int level, bool instantly)
        {
            string resource = template.build_resource_1[level];
            int cost = template.build_cost_1[level];
            int price = instantly ? GetBuildTimePrice(template, level, ByLevel(template.build_time, level)) : 0;
            if (cost > _userController.GetResourceAmount(resource))
            {
                return BuildingsNotEnoughResources;
            }
            if (price + (resource == _premiumResourceId ? cost : 0) > _userController.GetResourceAmount(_premiumResourceId))
            {
                return BuildingsNotEnoughPremium;
            }
            Pay(resource, cost);
            Pay(_premiumResourceId, price);
            return BuildingsNone;
        }

        /// <summary>
        /// The premium price of some seconds of building a level: that share of the level's build
        /// time, of its cost, priced as GetPremiumForResource prices it.
        /// </summary>
        private int GetBuildTimePrice(BuildingStaticModel template, int level, int seconds)
        {
            int buildTime = ByLevel(template.build_time, level);
            if (buildTime <= 0 || seconds <= 0)
            {
                return 0;
            }
            long amount = ((long)template.build_cost_1[level] * Math.Min(seconds, buildTime) + buildTime - 1) / buildTime;
            return GetPremiumForResource(template.build_resource_1[level], (int)amount);
        }

        private void CompleteBuild(Building building)
        {
            building.DynamicModel.buildStartTime = 0;
            building.DynamicModel.level++;
            if (building.Level == 0)
            {
                building.DynamicModel.lastProductionTime = _currentTime;
            }
        }

        private bool IsProducing(Building building)
        {
            int level = building.Level;
            return level >= 0 && level < building.StaticModel.resource_produced.Length && level < building.StaticModel.resource_production.Length
                && building.StaticModel.resource_production[level] > 0;
        }

        private void Pay(string resource, int amount)
        {
            if (amount > 0)
            {
                _userController.AddResourceAmount(resource, -amount);
            }
        }

        private static int ByLevel(int[] values, int level)
        {
            return level >= 0 && level < values.Length ? values[level] : 0;
        }

        /// <summary>
        /// Sends the change of one building. A reply that comes after the building was removed here
        /// would bring it back into the dynamic model, so it is taken out again.
        /// </summary>
        private void Send(CallBuildingsBase call, string id)
        {
            call.BuildingId = id;
            call.Call(callObject =>
            {
                if (_warehouse.Find(id) == null)
                {
                    _gameDynamicModel.RemoveBuilding(id);
                }
            }, callObject =>
            {
                _messageBus.Notify(new SyncErrorEvent(callObject.errorCode));
            });
        }
    }
}
