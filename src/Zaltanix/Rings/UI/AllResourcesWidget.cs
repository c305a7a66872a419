/*
 * Shows a row of resource counters. Refresh pairs each entry of resourcesNames with the
 * ResourceWidget at the same index and builds its display data from the counts in
 * AllResourcesWidgetData plus a storage capacity. It also indexes those widgets by resource key.
 * Initialize runs Refresh before SubscribeToResources, because the subscriptions look widgets up
 * in the dictionary that Refresh builds. FreeResources returns each stored subscription to the
 * same UserController. Gems, tech and gold show no capacity; every other resource takes its
 * capacity from its building or from the building system.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Rings.Buildings;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.Items;
using Zaltanix.Rings.RingsCharacter;
using zaltanix.corebase;
using zaltanix.corebase.user;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.Rings.UI
{
	public class AllResourcesWidget : BaseWidget
	{
		/// <summary>
		/// Casts baseData, so reading data throws InvalidCastException if some other data type was
		/// passed to Initialize.
		/// </summary>
		private AllResourcesWidgetData data { get { return (AllResourcesWidgetData)baseData;} set { baseData = value; } }


		[Inject]
		private RingsBuildingSystem buildingSystem;

		public List<RESOURCE_TYPE> resourcesNames;
		public GridLayoutGroup grid;
		public List<ResourceWidget> resourceWidgets;
		/// <summary>
		/// Maps each resource key to the widget showing it; it is rebuilt from scratch by every
		/// Refresh.
		/// </summary>
		private Dictionary<string, ResourceWidget> resourceWidgetsDictionary;
		private List<IDisposable> subscriptionList;

		[Inject]
		public IGameStaticModel _gameStaticModel { get; private set; }

		[Inject(Id = "localplayer")]
		private IGameDynamicModel _iGameDynamicModel;

		public GameDynamicModel<PlayerDynamicModel, RingsCharacterDynamicModel, RingsItemDynamicModel, zaltanix.buildings.BuildingDynamicModel, InventoryDynamicModel, ProgressDynamicModel> _gameDynamicModel
		{
			get { return (GameDynamicModel<PlayerDynamicModel, RingsCharacterDynamicModel, RingsItemDynamicModel, zaltanix.buildings.BuildingDynamicModel, InventoryDynamicModel, ProgressDynamicModel>)_iGameDynamicModel; }
		}

		public override void FreeResources()
		{
			if (data == null)
				return;

			// subscriptionList is only created in SubscribeToResources, so this loop expects
			// Initialize to have run whenever data is set.
			foreach (var disposable in subscriptionList)
			{
				data.userController.UnSubscribeLocal(disposable);
			}

			base.FreeResources();
		}

		public override void Initialize(BaseWidgetData _data)
		{
			base.Initialize(_data);
			Refresh();
			SubscribeToResources();
		}

		private void SubscribeToResources()
		{
			subscriptionList = new List<IDisposable>();
			// Only keys that got a widget in Refresh are subscribed, and a null result is not
			// stored, so FreeResources never passes null to UnSubscribeLocal.
			foreach (var resource in data.resources)
			{
				if (resourceWidgetsDictionary.ContainsKey(resource.Key))
				{
					var res = data.userController.SubscribeLocal(resource.Key, resourceWidgetsDictionary[resource.Key].UpdateData);
					if (res != null)
					{
						subscriptionList.Add(res);
					}
				}
			}
		}

		public override void Refresh()
		{
			resourceWidgetsDictionary = new Dictionary<string, ResourceWidget>();
			// Stops at the shorter list: with 5 names and 3 widgets, only the first 3 names are
			// shown.
			for (int i = 0; i < resourcesNames.Count && i < resourceWidgets.Count; i++)
			{

				// The Description string is the key for counts, icons and subscriptions, while the
				// building lookup below uses the enum's ToString name.
				string resource = resourcesNames[i].Description();
				ResourceWidgetData resourceData;
				if (resourcesNames[i] == RESOURCE_TYPE.GEMS || resourcesNames[i] == RESOURCE_TYPE.TECH || resourcesNames[i] == RESOURCE_TYPE.GOLD)
				{
					// The indexer throws KeyNotFoundException if the counts dictionary has no
					// entry for this key.
					resourceData = new ResourceWidgetData(GetResourceSprite(resource), this.data.resources[resource]);
				}
				else
				{
					var buildingDynamicModel = _gameDynamicModel.GetBuilding(resourcesNames[i].ToString());
					// With no building of this type, the capacity comes from the building system;
					// otherwise it is the storage value for the building's current level.
					if (buildingDynamicModel == null)
					{
						resourceData = new ResourceWidgetData(GetResourceSprite(resource), this.data.resources[resource], buildingSystem.GetMaxCapacity(resource));	
					}else{
						var buildingStaticModel = _gameStaticModel.GetBuilding(buildingDynamicModel.templateId);
						// The level indexes resource_storage directly, so a level-2 building reads
						// resource_storage[2].
						resourceData = new ResourceWidgetData(GetResourceSprite(resource), this.data.resources[resource], buildingStaticModel.resource_storage[buildingDynamicModel.level]);
					}
				}

				resourceWidgets[i].Initialize(resourceData);
				// Add throws ArgumentException if resourcesNames lists the same resource twice.
				resourceWidgetsDictionary.Add(resource, resourceWidgets[i]);
			}
		}

		private Sprite GetResourceSprite(string _resourceId)
		{
			// The icon name comes from ConfigResources for the resource key and is loaded through
			// the data's asset provider.
			return data.assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconDefault(_resourceId));
		}

		protected override void BlockingWidget()
		{
		}

		protected override void UnBlockingWidget()
		{
		}
	}

	public class AllResourcesWidgetData : BaseWidgetData
	{
		/// <summary>
		/// Resource counts keyed by the Description string of each RESOURCE_TYPE.
		/// </summary>
		public Dictionary<string, int> resources;
		public IAssetProvider assetProvider;
		public UserController userController;
		
		public AllResourcesWidgetData(Dictionary<string, int> _resources,UserController _userController, IAssetProvider _assetProvider)
		{
			resources = _resources;
			assetProvider = _assetProvider;
			userController = _userController;
		}
	}
}
