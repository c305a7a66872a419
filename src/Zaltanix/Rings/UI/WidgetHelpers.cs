/*
 * Builds the data objects that UI widgets display from character, skill, item, stat and inventory
 * models, through one nested helper class per widget, each exposing static GetData overloads.
 * Sprites come from private lookups that read the shared static assetProvider field. Every GetData
 * that needs a sprite first stores its provider argument there and sets it back to null before
 * returning, and the public icon methods at the end do the same around a single lookup. Crafting,
 * skill and fragment data also read the "CRAFTING", "MEMORIES" and "FRAGMENTS" inventories from
 * the warehouse. They compare held quantities with required amounts to set flags such as canCraft,
 * isResourceCraftable and canIncrease.
 */
using System.Collections.Generic;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Characters;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.RPG.Stats;
using UnityEngine;

namespace Zaltanix.Rings.UI {
	/// <summary>
	/// Holds the nested helpers and the shared static lookups they call; it has no instance state.
	/// </summary>
	public class WidgetHelpers {

		public class CharTitleWidgetHelper {
			public static CharTitleWidgetData GetData(IAssetProvider _assetProvider, RingsCharacterStaticModel _staticModel) {
				assetProvider = _assetProvider;
				string _id = _staticModel.id;
				// Rarity is passed twice: once to pick the star sprite and once as the raw value.
				// The role sprite is keyed by the enum name of ROL.
				CharTitleWidgetData widgetData = new CharTitleWidgetData(_id, GetElementSprite(_staticModel.Element), GetRoleSprite(_staticModel.ROL.ToString()), GetStarSprite(_staticModel.rarity), _staticModel.LocalizedName, _staticModel.LocalizedSubtitle, _staticModel.rarity);
				assetProvider = null;
				return widgetData;
			}
		}

		public class ActiveButtonWidgetHelper {
			/// <summary>
			/// Returns null and logs an error when the factory has no skill for _skillID; on that
			/// path the shared provider is never set. The blocked state comes from the character's
			/// dynamic skill when one is found, through IsDynamicSkillBlocked. It falls back to the
			/// static skill's IsBlocked when _currentModel is null or gives no dynamic skill.
			/// </summary>
			public static SkillButtonWidgetData GetData(IAssetProvider _assetProvider, RingsCharacterModel _currentModel, RingsCharacterStaticModel _currentStaticModel, ModelFactory factory, string _skillID, int _function, System.Action<int> _onClickCallback) {
				
				RingsSkillModel model = factory.GetSkillModel(_skillID);
				
				SkillDynamicModel dynamicSkill = null;
				if (_currentModel != null) {
					dynamicSkill = _currentModel.GetDynamicSkillByName(_skillID);
				}
				
				if (model == null) {
					Debug.LogError("NO EXISTE LA SKILL");
					return null;
				}

				assetProvider = _assetProvider;
				// The button is always built as active; white and grey are the colours passed for
				// its two states.
				bool isActive = true;
				bool isBlocked = (dynamicSkill != null) ? IsDynamicSkillBlocked(factory, dynamicSkill) : model.IsBlocked();
				SkillButtonWidgetData widgetData = new SkillButtonWidgetData(isBlocked, isActive, Color.white, Color.grey, model.Id, _function, GetDefaultIcon(model.Id), _onClickCallback);
				
				assetProvider = null;
				return widgetData;
			}
		}

		public class FilterButtonWidgetHelper {
			public static ActiveColorButtonWidgetData GetData(IAssetProvider _assetProvider, bool[] activeFilters, CharactersMenuUI.FilterButton filterButton, System.Action<int> _onClickCallback) {
				assetProvider = _assetProvider;
				// filterButton.type is used both as the index into activeFilters and as the
				// element whose sprite is shown. A type whose integer value is 2 therefore reads
				// activeFilters[2], so the array needs a slot for every element value used.
				ActiveColorButtonWidgetData widgetData = new ActiveColorButtonWidgetData(activeFilters[(int)filterButton.type], Color.white, Color.grey, string.Empty, (int)filterButton.type, GetElementSprite(filterButton.type), _onClickCallback);
				assetProvider = null;
				return widgetData;
			}
		}

		public class PortraitWidgetHelper {
			/// <summary>
			/// Uses the provider argument directly, so the shared field is neither set nor cleared
			/// here. The portrait sprite is a fixed resource name, and the level is shown as stored
			/// level + 1, so level 0 displays 1.
			/// </summary>
			public static PortraitWidgetData GetData(IAssetProvider _assetProvider, RingsCharacterDynamicModel _mainPlayer, UserController _userController) {
				var portrait = _assetProvider.ProvideResourceByName<Sprite>("ICON_VALKYRIA_W_HEXAGON");
				return new PortraitWidgetData(portrait, _userController.GetUINick(), string.Empty, _mainPlayer.level + 1, _mainPlayer.xp, _userController.GetElo());
			}
		}

		public class AllStatsWidgetHelper {

			/// <summary>
			/// Copies each stat's base and current value into a dictionary keyed by the stat type's
			/// name. Dictionary.Add throws if two stats share a type. The shared field is cleared
			/// before construction, and the widget receives the provider argument itself.
			/// </summary>
			public static AllStatsWidgetData GetData(IAssetProvider _assetProvider, RingsCharacterModel _model) {
				assetProvider = _assetProvider;
				List<IStat> _stats = _model.GetStats();
				Dictionary<string, StatValue> statsValues = new Dictionary<string, StatValue>();
				foreach (var item in _stats) {
					StatValue _value = new StatValue {
						baseValue = item.GetBaseValue(),
						currentValue = item.GetCurrentValue()
					};
					statsValues.Add(item.Type.ToString(), _value);
				}
				assetProvider = null;
				return new AllStatsWidgetData(statsValues, _assetProvider);
			}

			/// <summary>
			/// Same shape as the overload above, but both values come from the static model's
			/// FakeStat entries rather than live stats.
			/// </summary>
			public static AllStatsWidgetData GetData(IAssetProvider _assetProvider, RingsCharacterStaticModel _model) {
				assetProvider = _assetProvider;
				List<RingsCharacterStaticModel.FakeStat> _stats = _model.GetStaticStats();
				Dictionary<string, StatValue> statsValues = new Dictionary<string, StatValue>();
				foreach (var item in _stats) {
					StatValue _value = new StatValue {
						baseValue = item.baseValue,
						currentValue = item.currentValue
					};
					statsValues.Add(item.type.ToString(), _value);
				}
				assetProvider = null;
				return new AllStatsWidgetData(statsValues, _assetProvider);
			}
		}

		public class StatWidgetHelper {

			public static StatWidgetData GetData(IAssetProvider _assetProvider, string _idStat, StatValue _statValue, bool _hasIcon = true) {

				assetProvider = _assetProvider;

				// The stat id is first mapped to a localization key by ConfigLanguage, then
				// resolved in the STATS sheet.
				string _statLocalization = LanguageWrapper.Get(ConfigLanguage.GetStatLocalization(_idStat), LanguageSheetType.STATS);
				// With _hasIcon false the sprite lookup is skipped and null is passed as the icon.
				StatWidgetData widgetData = new StatWidgetData(_hasIcon ? GetStatIcon(_idStat) : null, _statLocalization, _statValue.currentValue, _statValue.baseValue, _hasIcon);
				
				assetProvider = null;
				return widgetData;
			}

		}

		public class AllResourcesWidgetHelper {

			/// <summary>
			/// Produces one entry per resource id in the static game model, holding the amount the
			/// user controller reports for it; only _userController is read for amounts.
			/// </summary>
			public static AllResourcesWidgetData GetData(UserController _useController, IAssetProvider _assetProvider, IGameStaticModel _gameStaticModel, UserController _userController) {

				assetProvider = _assetProvider;

				Dictionary<string, int> resources = new Dictionary<string, int>();

				foreach (var templateID in _gameStaticModel.Resources) {
					int quantity = 0;

					quantity = _userController.GetResourceAmount(templateID);

					// A resource id listed twice overwrites its entry instead of making Add throw.
					if (resources.ContainsKey(templateID)) {
						resources[templateID] = quantity;
					} else {
						resources.Add(templateID, quantity);
					}
				}

				// The field is cleared before construction; the widget gets the provider argument,
				// not the field.
				assetProvider = null;
				return new AllResourcesWidgetData(resources, _userController, _assetProvider);
			}

		}

		/// <summary>
		/// Pairs the cost widget data with the localization key for the evolve or invoke button
		/// label.
		/// </summary>
		public class EvolveData {
			public ResourceWidgetData resourceData;
			public string keyButton;
		}

		public class OneCharMenuHelper {

			/// <summary>
			/// An owned character (_charModel non-null) gets the evolve key and _onEvolveCallback,
			/// and an unowned one gets the invoke key and _onInvokeCallback. In both cases the cost
			/// is the first entry of the static model's EvolutionResources and EvolutionAmount, so
			/// both arrays need at least one element.
			/// </summary>
			public static EvolveData GetData(IAssetProvider _assetProvider, CharacterSystem charSystem, RingsCharacterModel _charModel, RingsCharacterStaticModel _staticModel, System.Action<string> _onEvolveCallback, System.Action<string> _onInvokeCallback) {

				assetProvider = _assetProvider;

				string idCharacter = _staticModel.id;
				bool hasModel = _charModel != null;
				int nextLevel = hasModel ? _charModel.Level + 1 : 0;
				string buttonKey = hasModel ? "BU_CRAFT_EVOLVE_BUTTON" : "BU_CRAFT_INVOKE_BUTTON";
				string cantEvolveKey = hasModel ? "BU_CRAFT_CANT_EVOLVE" : "BU_CRAFT_CANT_INVOKE";
				bool cantEvolve = hasModel ? charSystem.CanEvolveCharacter(idCharacter) != zaltanix.ErrorCodes.CharacterNone : charSystem.CanInvoke(idCharacter) != zaltanix.ErrorCodes.CharacterNone;

				// Evolve Data

				string resource = _staticModel.EvolutionResources[0];
				int amount = _staticModel.EvolutionAmount[0];
				
				System.Action<string> onClickCallback = hasModel ? _onEvolveCallback : _onInvokeCallback;

				ResourceWidgetData resourceData = new ResourceWidgetData(GetDefaultIcon(resource), amount, idCharacter, onClickCallback);

				EvolveData widgetData = new EvolveData();
				widgetData.resourceData = resourceData;
				widgetData.keyButton = buttonKey;

				assetProvider = null;
				return widgetData;
			}
		}

		public class CharacterWidgetHelper {
			
			/// <summary>
			/// For an owned character, the level is shown as Level + 1 and isSelected is false.
			/// Fragment progress goes through the model's Template and Data, so the target is
			/// EvolutionQuantity[0] whenever Data is present.
			/// </summary>
			public static CharacterWidgetData GetData(IAssetProvider _assetProvider, IWarehouse<Inventory> _inventoryWarehouse, RingsCharacterModel _charModel, System.Action<string> _onClickCallback) {

				assetProvider = _assetProvider;

				string id = _charModel.Id;
				string view = _charModel.View;
				int nextLevel = _charModel.Level + 1;
				bool isSelected = false;

				FragmentsInfo fragmentsInfo = GetCurrentFragments(_charModel, _inventoryWarehouse);
				
				CharacterWidgetData widgetData = new CharacterWidgetData(id, GetCharSprite(view), GetRoleSprite(_charModel.ROL.ToString()), GetStarSprite(_charModel.rarity), ConfigUI.GetElementColor(_charModel.ElementType), _charModel.LocalizedName, nextLevel, _charModel.rarity, fragmentsInfo.current, fragmentsInfo.max, isSelected, _onClickCallback);
				
				assetProvider = null;
				return widgetData;
			}

			/// <summary>
			/// For an unowned character, nextLevel -1 stands for no level and isSelected is true.
			/// Passing a null dynamic model makes GetCurrentFragments use FragmentsToInvoke as the
			/// target.
			/// </summary>
			public static CharacterWidgetData GetData(IAssetProvider _assetProvider, IWarehouse<Inventory> _inventoryWarehouse, RingsCharacterStaticModel _staticModel, System.Action<string> _onClickCallback) {

				assetProvider = _assetProvider;

				string id = _staticModel.id;
				string view = _staticModel.view;
				int nextLevel = -1;
				bool isSelected = true;
				
				FragmentsInfo fragmentsInfo = GetCurrentFragments(_staticModel, null, _inventoryWarehouse);
				
				CharacterWidgetData widgetData = new CharacterWidgetData(id, GetCharSprite(view), GetRoleSprite(_staticModel.ROL.ToString()), GetStarSprite(_staticModel.rarity), ConfigUI.GetElementColor(_staticModel.Element), _staticModel.LocalizedName, nextLevel, _staticModel.rarity, fragmentsInfo.current, fragmentsInfo.max, isSelected, _onClickCallback);
				
				assetProvider = null;

				return widgetData;
			}

			/// <summary>
			/// The dynamic level is shown + 1, as in the RingsCharacterModel overload. A missing
			/// dynamic model gives -1 and sets isSelected.
			/// </summary>
			public static CharacterWidgetData GetData(IAssetProvider _assetProvider, IWarehouse<Inventory> _inventoryWarehouse, RingsCharacterDynamicModel _dynamicModel, RingsCharacterStaticModel _staticModel, System.Action<string> _onClickCallback) {

				assetProvider = _assetProvider;

				string id = _staticModel.id;
				string view = _staticModel.view;
				int nextLevel = (_dynamicModel != null) ? _dynamicModel.level + 1 : -1;
				bool isSelected = _dynamicModel == null;
				
				// Whether _dynamicModel is null decides the fragment target: EvolutionQuantity[0]
				// when present, FragmentsToInvoke when null.
				FragmentsInfo fragmentsInfo = GetCurrentFragments(_staticModel, _dynamicModel, _inventoryWarehouse);

				CharacterWidgetData widgetData = new CharacterWidgetData(id, GetCharSprite(view), GetRoleSprite(_staticModel.ROL.ToString()), GetStarSprite(_staticModel.rarity), ConfigUI.GetElementColor(_staticModel.Element), _staticModel.LocalizedName, nextLevel, _staticModel.rarity, fragmentsInfo.current, fragmentsInfo.max, isSelected, _onClickCallback);
				
				assetProvider = null;
				return widgetData;
			}

			/// <summary>
			/// Dispatches on ownership: a null _charModel falls back to the static-only overload,
			/// otherwise _staticModel is ignored and the owned overload runs.
			/// </summary>
			public static CharacterWidgetData GetData(IAssetProvider _assetProvider, IWarehouse<Inventory> _inventoryWarehouse, RingsCharacterModel _charModel, RingsCharacterStaticModel _staticModel, System.Action<string> _onClickCallback) {
				if (_charModel == null) {
					return GetData(_assetProvider, _inventoryWarehouse, _staticModel, _onClickCallback);
				}
				return GetData(_assetProvider, _inventoryWarehouse, _charModel, _onClickCallback);
			}

			/// <summary>
			/// Both levels are shifted by one for display. A max_level of 29 and a stored level of
			/// 4 show 5 of 30, and an unowned character gets -1 and 0% xp. The name comes from the
			/// static model's name field, not LocalizedName.
			/// </summary>
			public static LightCharacterWidgetData GetData(IAssetProvider _assetProvider, RingsCharacterDynamicModel _dynamicModel, RingsCharacterStaticModel _staticModel, System.Action<string> _onClickCallback) {

				assetProvider = _assetProvider;

				string id = _staticModel.id;
				string view = _staticModel.view;
				int maxLevel = _staticModel.max_level;
				int nextLevel = (_dynamicModel != null) ? _dynamicModel.level + 1 : -1;
				float percentXp = (_dynamicModel != null) ? _dynamicModel.percent_xp : 0f;
				bool isSelected = _dynamicModel == null;

				LightCharacterWidgetData widgetData = new LightCharacterWidgetData(id, GetCharSprite(view), ConfigUI.GetElementColor(_staticModel.Element), _staticModel.name, nextLevel, maxLevel + 1, percentXp, _onClickCallback);

				assetProvider = null;
				return widgetData;
			}

			/// <summary>
			/// The owned variant reads level, max level and xp percentage from the character model,
			/// applying the same +1 shift to both levels.
			/// </summary>
			public static LightCharacterWidgetData GetData(IAssetProvider _assetProvider, RingsCharacterModel _charModel, System.Action<string> _onClickCallback) {

				assetProvider = _assetProvider;

				string id = _charModel.Id;
				string view = _charModel.View;
				int maxLevel = _charModel.MaxLevel;
				int nextLevel = _charModel.Level + 1;
				float percentXp = _charModel.percent_xp;

				LightCharacterWidgetData widgetData = new LightCharacterWidgetData(id, GetCharSprite(view), ConfigUI.GetElementColor(_charModel.ElementType), _charModel.name, nextLevel, maxLevel + 1, percentXp, _onClickCallback);

				assetProvider = null;
				return widgetData;
			}

			public static LightCharacterWidgetData GetData(IAssetProvider _assetProvider, RingsCharacterStaticModel _staticModel, System.Action<string> _onClickCallback) {

				assetProvider = _assetProvider;

				string id = _staticModel.id;
				string view = _staticModel.view;
				int maxLevel = _staticModel.max_level;
				// -1 and 0 xp mark a character the player does not own, matching the null-dynamic
				// case above.
				int nextLevel = -1;
				float percentXp = 0f;

				LightCharacterWidgetData widgetData = new LightCharacterWidgetData(id, GetCharSprite(view), ConfigUI.GetElementColor(_staticModel.Element), _staticModel.name, nextLevel, maxLevel + 1, percentXp, _onClickCallback);

				assetProvider = null;
				return widgetData;
			}

			/// <summary>
			/// A null _charModel uses the static overload; otherwise only _charModel is read.
			/// </summary>
			public static LightCharacterWidgetData GetData(IAssetProvider _assetProvider, RingsCharacterModel _charModel, RingsCharacterStaticModel _staticModel, System.Action<string> _onClickCallback) {
				if (_charModel == null) {
					return GetData(_assetProvider, _staticModel, _onClickCallback);
				}
				return GetData(_assetProvider, _charModel, _onClickCallback);
			}
		}

		public class ItemWidgetHelper {
			
			/// <summary>
			/// When the item is missing from _inventory, level and maxOfItem both stay 0, so the
			/// check below forces canApply false. When it is present, the cap is the character's
			/// slot level for this item id. canApply then depends on _playerInventory holding every
			/// recipe ingredient in its required amount. For example, an item at level 3 with slot
			/// level 5 and all materials held stays applicable, but at level 5 it does not.
			/// </summary>
			public static ItemWidgetData GetData(IAssetProvider _assetProvider, IGameStaticModel _gameStaticModel, Inventory _inventory, Inventory _playerInventory, string _idItem, int _index, System.Action<int> _onClickCallback, RingsCharacterModel _charModel, IWarehouse<Inventory> _inventoryWarehouse) {
				assetProvider = _assetProvider;

				int level = 0;
				
				zaltanix.corebase.Item item = _inventory.GetitemByTemplate(_idItem);

				int maxOfItem = 0;

				if (item != null) {
					level = item.Level;
					maxOfItem = WidgetHelpers.GetMaxLevel(_idItem, _charModel, _inventoryWarehouse);
				}

				ItemStaticModel itemStaticModel = _gameStaticModel.GetItem(_idItem);
				bool canApply = WidgetHelpers.CanApply(itemStaticModel, _playerInventory);

				if (level >= maxOfItem) {
					canApply = false;
				}
				
				ItemWidgetData widgetData = new ItemWidgetData(_idItem, "NOMBRE??", level.ToString(), canApply, false, Color.white, Color.white, _index, GetDefaultIcon(_idItem), _onClickCallback);

				assetProvider = null;
				return widgetData;
			}
		}

		public class CraftAreaItemInfoWidgetHelper {
			
			/// <summary>
			/// The cost of upgrading the item is its first crafting material and amount, and
			/// resourceQuantity is how many of that material the "CRAFTING" inventory holds.
			/// canCraft starts as whether the item exists in _inventory. It is then replaced by the
			/// material's own recipe check, and forced false once the item level reaches the
			/// character's slot maximum.
			/// </summary>
			public static CraftAreaItemInfoWidgetData GetData(bool canFind, IAssetProvider _assetProvider, RingsCharacterDynamicModel _mainPlayer, IWarehouse<Inventory> inventoryWarehouse, IGameStaticModel _gameStaticModel, Inventory _inventory, RingsCharacterModel _charModel, string _itemID, System.Action _findCallback, System.Action<RingsCharacterModel, zaltanix.corebase.Item, Inventory, List<string>> _applyCallback, System.Action<string> _craftCallback, System.Action _backCallback) {
				assetProvider = _assetProvider;

				string resourceName = string.Empty;
				int resourceAmount = 0;
				int resourceQuantity = 0;
				string materialToCraftID = string.Empty;

				Inventory ownInventory = null;
				
				zaltanix.corebase.Item itemToCraft = _inventory.GetitemByTemplate(_itemID);
				// Name, description and stats come from the item id and its template, so an item
				// missing from the inventory still shows them; it cannot be applied.
				ItemStaticModel itemTemplate = _gameStaticModel.GetItem(_itemID);

				bool hasMaterials = true;
				bool canCraft = itemToCraft != null;
			
				int maxLevelItem = 10;
				// Read before the null check on the item, so _charModel and its slot tables are
				// needed even when the item is not in the inventory.
				maxLevelItem = WidgetHelpers.GetMaxLevel(_itemID, _charModel, inventoryWarehouse);

				if (itemToCraft != null) {
					resourceName = itemToCraft.CraftingMaterials[0];
					resourceAmount = itemToCraft.CraftingAmount[0];

					zaltanix.corebase.Item material = null;
				
					// The crafting inventory is only consulted when the main player has at least
					// one inventory. Otherwise ownInventory stays null, resourceQuantity stays 0,
					// and canCraft is decided only by item presence and the level cap.
					if (_mainPlayer.inventories.Length > 0) {
						ownInventory = inventoryWarehouse.Find("CRAFTING");

						material = ownInventory.GetitemByTemplate(resourceName);

						if (material != null) {
							resourceQuantity = material.Quantity;
							materialToCraftID = material.TemplateId;

							// With a null or empty recipe on the material, neither branch runs and
							// canCraft keeps its earlier value.
							if (material.CraftingMaterials != null && material.CraftingMaterials.Length > 0) {
								
								// A first recipe entry of "none" means the material has no recipe
								// of its own. hasMaterials then goes false, and craftability
								// reduces to holding enough of the material. Otherwise the
								// crafting inventory must hold the material's own ingredients.
								if (material.CraftingMaterials[0].Equals("none")) {
									hasMaterials = false;
									canCraft = resourceAmount <= resourceQuantity;
								} else {
									canCraft = WidgetHelpers.CanApply(material, ownInventory);
								}
							}
						} else {
							// The material is not held, so its static template decides with a held
							// quantity of 0. With a "none" recipe and a cost of 1, canCraft
							// becomes false because 1 <= 0 fails.
							ItemStaticModel itemStaticModel = _gameStaticModel.GetItem(itemToCraft.CraftingMaterials[0]);
							if (itemStaticModel != null) {
								materialToCraftID = itemStaticModel.id;

								if (itemStaticModel.CraftingMaterials != null && itemStaticModel.CraftingMaterials.Length > 0) {

									if (itemStaticModel.CraftingMaterials[0].Equals("none")) {
										hasMaterials = false;
										canCraft = resourceAmount <= resourceQuantity;
									} else {
										canCraft = WidgetHelpers.CanApply(itemStaticModel, ownInventory);
									}
								}
							}
						}
					}

					if (itemToCraft.Level >= maxLevelItem) {
						canCraft = false;
					}
				}

				// With no item found, both numbers are 0 and hasResources is true. With a cost of
				// 4 and 3 held, it is false.
				bool hasResources = resourceAmount <= resourceQuantity;

				// The title substitutes the item's localized name into BU_CRAFT_IMPROVE_TITLE.
				// Names and descriptions use the keys id + "_NAME" and id + "_DESCRIPTION". The
				// stat list needs itemTemplate to be non-null.
				CraftAreaItemInfoWidgetData widgetData = new CraftAreaItemInfoWidgetData(
					itemToCraft,
					_charModel,
					resourceName,
					string.Format(LanguageWrapper.Get("BU_CRAFT_IMPROVE_TITLE", LanguageSheetType.BUILDER), LanguageWrapper.Get(_itemID + "_NAME", LanguageSheetType.ITEMS)),
					LanguageWrapper.Get(_itemID + "_DESCRIPTION", LanguageSheetType.ITEMS),
					LanguageWrapper.Get(materialToCraftID + "_NAME", LanguageSheetType.ITEMS),
					GetStatsModifiers(itemTemplate.StatsModified, itemTemplate.StatsModifiedValues),
					resourceAmount,
					resourceQuantity,
					GetCraftingIcon(resourceName),
					GetResourceRarityIcon(resourceName),
					hasResources,
					hasMaterials,
					canCraft,
					canFind,
					ownInventory,
					_inventory,
					_findCallback,
					_applyCallback,
					_craftCallback,
					_backCallback,
					_assetProvider
				);

				assetProvider = null;
				return widgetData;
			}

			/// <summary>
			/// Pairs _stats[i] with the parsed _values[i], with base 0, so the whole value reads as
			/// the modifier; ["ATK"] with ["5"] gives ATK 0 → 5. _values must be at least as long
			/// as _stats and hold integers. A repeated stat name makes Add throw.
			/// </summary>
			private static Dictionary<string, StatValue> GetStatsModifiers(string[] _stats, string[] _values) {
				Dictionary<string, StatValue> dict = new Dictionary<string, StatValue>();
				for (int i = 0; i < (_stats.Length); ++i) {

					StatValue stat = new StatValue();
					stat.baseValue = 0;
					stat.currentValue = System.Int32.Parse(_values[i]);

					dict.Add(_stats[i], stat);
				}

				return dict;
			}

			private static string GetDifferenceText(StatValue _stat) {
				// Only a positive gain is shown: current 7 and base 5 give "+ 2", while zero or a
				// loss gives an empty string.
				float difference = _stat.currentValue - _stat.baseValue;

				return (difference > 0) ? "+ " + difference.ToString() : string.Empty;
			}

			/// <summary>
			/// Picks entry _lvl from both arrays and returns null when _lvl is outside _values.
			/// With values ["0","3"] and stats ["A","B"], level 1 gives "+ 3 B" and level 0 gives "
			/// A", because a non-positive value leaves only the space and the name.
			/// </summary>
			public static string GetCurrentStatModifier(string[] _stats, string[] _values, int _lvl) {
				if (_lvl < _values.Length && _lvl >= 0) {
					int value = System.Int32.Parse(_values[_lvl]);
					string diffText = (value > 0) ? "+ " + value.ToString() : string.Empty;
					diffText = diffText + " " + _stats[_lvl];

					return diffText;
				}
				return null;
			}

		}

		public class CraftAreaCraftingWidgetHelper {
			/// <summary>
			/// Lists every ingredient of _resourceID with its required and held amounts from the
			/// "CRAFTING" inventory. The recipe comes from the held resource when there is one,
			/// else from its static template. isResourceCraftable turns false as soon as any
			/// ingredient is missing or short. amountOfResource is how many of the resource are
			/// already held.
			/// </summary>
			public static CraftAreaCraftingWidgetData GetData(IAssetProvider _assetProvider, RingsCharacterDynamicModel _mainPlayer, IWarehouse<Inventory> inventoryWarehouse, IGameStaticModel _gameStaticModel, string _resourceID, Inventory _inventory, System.Action<string,
				Inventory> _doCraftCallback, System.Action<string> _craftMaterialCallback, System.Action _backCallback) {
				
				assetProvider = _assetProvider;

				int amountOfResource = 0;
				bool isResourceCraftable = true;
				zaltanix.corebase.Item resourceToCraft = null;
				
				int[] amountMaterials = null;
				string[] materials = null;

				Inventory ownInventory = null;

				List<MaterialAmount> listMaterials = new List<MaterialAmount>();

				// With no player inventories, the ingredient list stays empty, isResourceCraftable
				// stays true and ownInventory stays null.
				if (_mainPlayer.inventories.Length > 0) {
					// The crafting inventory is the one named "CRAFTING", as in the item info panel.
					string inventoryCrafting = "CRAFTING";
					ownInventory = inventoryWarehouse.Find(inventoryCrafting);

					resourceToCraft = ownInventory.GetitemByTemplate(_resourceID);
					if (resourceToCraft != null) {
						materials = resourceToCraft.CraftingMaterials;
						amountMaterials = resourceToCraft.CraftingAmount;
						amountOfResource = resourceToCraft.Quantity;
					}
					if (resourceToCraft == null) {
						ItemStaticModel itemStaticModel = _gameStaticModel.GetItem(_resourceID);
						if (itemStaticModel != null) {
							materials = itemStaticModel.CraftingMaterials;
							amountMaterials = itemStaticModel.CraftingAmount;
						}
					}

					// Relies on a recipe having been found above, with materials and
					// amountMaterials as parallel arrays of equal length.
					for (int i = 0; i < materials.Length; ++i) {

						// isCraftableMat tells whether this ingredient has its own recipe. It
						// starts from the ingredient id, and a held ingredient's first recipe
						// entry overrides it when that recipe is non-empty.
						bool isCraftableMat = !materials[i].Equals("none");
						int amountOfMaterial = 0;

						List<zaltanix.corebase.Item> resources = ownInventory.GetItems();
						zaltanix.corebase.Item material = ownInventory.GetitemByTemplate(materials[i]);

						if (material != null) {
							amountOfMaterial = material.Quantity;
							if (amountOfMaterial < amountMaterials[i]) {
								isResourceCraftable = false;
							}

							if (material.CraftingMaterials != null && material.CraftingMaterials.Length > 0) {
								isCraftableMat = !material.CraftingMaterials[0].Equals("none");
							}
						} else {
							// A missing ingredient blocks crafting. Its static template then
							// decides isCraftableMat, and a missing template or an empty recipe
							// logs an error and counts as not craftable.
							isResourceCraftable = false;

							ItemStaticModel itemStaticModel = _gameStaticModel.GetItem(materials[i]);

							if (itemStaticModel != null && itemStaticModel.CraftingMaterials != null && itemStaticModel.CraftingMaterials.Length > 0) {

								isCraftableMat = !itemStaticModel.CraftingMaterials[0].Equals("none");
							} else {
								UnityEngine.Debug.LogError("MAT STATIC NULL");
								isCraftableMat = false;
							}
						}

						listMaterials.Add(new MaterialAmount(materials[i], amountMaterials[i], amountOfMaterial, isCraftableMat, GetCraftingIcon(materials[i]), GetResourceRarityIcon(materials[i])));
					}
				}
				// Passes the shared field, which still holds _assetProvider here because it is
				// cleared only afterwards.
				CraftAreaCraftingWidgetData widgetData = new CraftAreaCraftingWidgetData(string.Format(LanguageWrapper.Get("BU_CRAFT_CRAFT_TITLE", LanguageSheetType.BUILDER), LanguageWrapper.Get(_resourceID + "_NAME", LanguageSheetType.ITEMS)), _resourceID, GetCraftingIcon(_resourceID), GetResourceRarityIcon(_resourceID), listMaterials, isResourceCraftable, amountOfResource, _doCraftCallback, _craftMaterialCallback, ownInventory, _backCallback, assetProvider);
				
				assetProvider = null;
				return widgetData;
			}

		}

		public class CraftAreaSkillInfoWidgetHelper {
			
			/// <summary>
			/// Returns null after clearing the shared provider when the factory lacks the skill.
			/// The level comes from the character's dynamic skill if there is one, else from the
			/// static skill. The next level's cost is the tier named at index currentLevel in
			/// level_up_tiers. canIncrease is false when the level is past the tier list, when the
			/// tier has no cost entry, or when any cost resource is missing or short in the
			/// "MEMORIES" inventory.
			/// </summary>
			public static CraftAreaSkillInfoWidgetData GetData(IAssetProvider _assetProvider, RingsCharacterModel _currentModel, RingsCharacterStaticModel _charStaticModel, string _skillID, ModelFactory factory, System.Action _backCallback, System.Action<string> _improveCallback, RingsGameStaticModel _ringsGameModel, IWarehouse<Inventory> inventoryWarehouse, RingsCharacterDynamicModel _mainPlayer) {

				assetProvider = _assetProvider;

				RingsSkillModel model = factory.GetSkillModel(_skillID);

				SkillDynamicModel dynamicSkill = null;
				if (_currentModel != null) {
					dynamicSkill = _currentModel.GetDynamicSkillByName(_skillID);
				}

				if (model == null) {
					Debug.LogError("NO EXISTE LA SKILL");
					assetProvider = null;
					return null;
				}
				bool isBlocked = (dynamicSkill != null) ? IsDynamicSkillBlocked(factory, dynamicSkill) : model.IsBlocked();
				string title = model.LocalizedName;
				string description = model.LocalizedDescription;
				int currentLevel = (dynamicSkill != null) ? dynamicSkill.level : model.Level;

				List<string> levelUpTexts = null;
				if (model.Level_up_texts != null) {
				 	levelUpTexts = new List<string>(model.Level_up_texts);
				}

				List<string> tiers = new List<string>(model.template.level_up_tiers);

				List<MaterialAmount> resourcesNeeded = new List<MaterialAmount>();
				bool canIncrease = true;
				// Inside this branch currentLevel is already below the tier count, so level 2 with
				// 4 tiers reads tiers[2].
				if (currentLevel < tiers.Count) {

					// Conseguimos las cosas que nos pide por subir
					int index = Mathf.Clamp(currentLevel, 0, tiers.Count - 1);
					string keyTier = tiers[index]; // tier señalado
					SkillLevelUpCost levelUpCost = _ringsGameModel.GetSkillCostByTier(keyTier);

					if (isBlocked) {
						// The increment happens after the tier is chosen, so a blocked skill shows
						// one level higher while its cost still comes from the tier of the
						// unincremented level.
						currentLevel++;
					}

					Inventory itemInventory = inventoryWarehouse.Find("MEMORIES");

					if (levelUpCost == null) {
						canIncrease = false;
					} else {
						for (int i = 0; i < levelUpCost.resources.Length; ++i) {
							string resource = levelUpCost.resources[i];
							// An "ELEMENT" placeholder in a cost id becomes the character's
							// element name, so "ORB_ELEMENT" for a FIRE character looks up
							// "ORB_FIRE".
							string itemResource = resource.Contains("ELEMENT") ? resource.Replace("ELEMENT", _charStaticModel.Element.ToString()) : resource;

							zaltanix.corebase.Item item = itemInventory.GetitemByTemplate(itemResource);
							if (item != null) {
								// Held resources report their held quantity; missing ones use the
								// string overload, which reports 0 held.
								resourcesNeeded.Add(GetItemData(item, levelUpCost.amount[i]));
								
								if (item.Quantity < levelUpCost.amount[i]) {
									canIncrease = false;
								}
							} else {
								resourcesNeeded.Add(GetItemData(itemResource, levelUpCost.amount[i]));	
								canIncrease = false;
							}
						}
					}				
					
				} else {
					canIncrease = false;
				}

				CraftAreaSkillInfoWidgetData widgetData = new CraftAreaSkillInfoWidgetData(model.Id, canIncrease, title, description, currentLevel, isBlocked, levelUpTexts, _backCallback, _improveCallback, resourcesNeeded, assetProvider);
				
				assetProvider = null;
				return widgetData;
			}

			/// <summary>
			/// Both overloads build cost entries with the craftable flag always false. This one
			/// takes the held quantity from the item.
			/// </summary>
			private static MaterialAmount GetItemData(zaltanix.corebase.Item _resource, int _totalAmount) {
				return new MaterialAmount(_resource.TemplateId, _totalAmount, _resource.Quantity, false, GetCraftingIcon(_resource.TemplateId), GetResourceRarityIcon(_resource.TemplateId));
			}
			private static MaterialAmount GetItemData(string _resource, int _totalAmount) {
				return new MaterialAmount(_resource, _totalAmount, 0, false, GetCraftingIcon(_resource), GetResourceRarityIcon(_resource));
			}
		}

		/// <summary>
		/// Read by every private sprite lookup below. It holds a provider only while a GetData or a
		/// public icon method is running, since each sets it before its lookups and nulls it
		/// afterwards, so private lookups depend on the caller having set it.
		/// </summary>
		public static IAssetProvider assetProvider;
		/// <summary>
		/// Both colours are read from ConfigUI on every access rather than stored.
		/// </summary>
		public static Color activeColor { get { return ConfigUI.GetButtonActiveButton(); } }
		public static Color desactiveColor { get { return ConfigUI.GetButtonDesactiveButton(); } }

		/// <summary>
		/// Scans the character's static SlotItems for _itemID, keeping the last match, and returns
		/// the SlotLevels entry at that index; the two arrays are parallel.
		/// </summary>
		static int GetMaxLevel(string _itemID, RingsCharacterModel _charModel, IWarehouse<Inventory> _inventoryWarehouse) {
			int idxItem = -1;
			for (int i = 0; i < _charModel.staticModel.SlotItems.Length; ++i) {
				if (_itemID.Equals(_charModel.staticModel.SlotItems[i])) {
					idxItem = i;
				}
			}
			return _charModel.staticModel.SlotLevels[idxItem];
		}

		/// <summary>
		/// Returns the template ids in the character's first inventory. The list is empty when the
		/// character has no inventory ids, and the result is null when the warehouse has no
		/// inventory for that id.
		/// </summary>
		static List<string> GetItems(RingsCharacterModel _charModel, IWarehouse<Inventory> _inventoryWarehouse) {
			List<string> result = new List<string>();
			if (_charModel.InventoriesIDs.Length > 0) {
				string inventoryStatItems = _charModel.InventoriesIDs[0];
				Inventory ownInventory = _inventoryWarehouse.Find(inventoryStatItems);
				if (ownInventory != null) {
					List<zaltanix.corebase.Item> allItems = ownInventory.GetItems();
					for (int k = 0; k < allItems.Count; ++k) {
						result.Add(allItems[k].TemplateId);
					}
				} else {
					result = null;
				}
			}
			return result;
		}

		/// <summary>
		/// Each sprite helper turns an id into a resource name through ConfigResources and loads it
		/// from the shared provider.
		/// </summary>
		private static Sprite GetRoleSprite(string _role) {
			return assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconDefault(_role));
		}

		private static Sprite GetElementSprite(ELEMENT_TYPE _element) {
			return assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconDefault(_element.ToString()));
		}

		private static Sprite GetStarSprite(int _nStars) {
			return assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconStar(_nStars));
		}

		private static Sprite GetCharSprite(string _view) {
			string strIcon = ConfigResources.GetIconCharacter(_view, ConfigResources.TYPE_ICON.QUAD);
			return assetProvider.ProvideResourceByName<Sprite>(strIcon);
		}

		private static Sprite GetStatIcon(string _statID) {
			return assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconDefault(_statID));
		}

		private static Sprite GetFilterSprite() {
			return null;
		}

		private static Sprite GetCraftingIcon(string _itemID) {
			string strIcon = ConfigResources.GetIconCrafting(_itemID);
			return assetProvider.ProvideResourceByName<Sprite>(strIcon);
		}

		private static Sprite GetResourceBigIcon(string _itemID) {
			string idSprite = ConfigResources.GetIconBigDefault(_itemID);
			// Logs the resolved resource name at error level on every call.
			Debug.LogError("idSprite " + idSprite);
			return assetProvider.ProvideResourceByName<Sprite>(idSprite);
		}

		private static Sprite GetBuildingIcon(string _itemID) {
			string strIcon = ConfigResources.GetIconDefault(_itemID);
			return assetProvider.ProvideResourceByName<Sprite>(strIcon);
		}

		private static Sprite GetResourceRarityIcon(string _itemID) {
			string strIcon = ConfigResources.GetIconCraftingRarity(_itemID);
			return assetProvider.ProvideResourceByName<Sprite>(strIcon);
		}

		/// <summary>
		/// A missing sprite is logged with the item id and still returned as null to the caller.
		/// </summary>
		private static Sprite GetDefaultIcon(string _itemID) {
			Sprite spr = assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconDefault(_itemID));
			if (spr == null) {
				Debug.LogError("ICON NULL, ITEM: " + _itemID);
			}
			return spr;
		}

		private static Sprite GetDefaultBigIcon(string _itemID) {
			Sprite spr = assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconBigDefault(_itemID));
			if (spr == null) {
				Debug.LogError("ICON BIG NULL, ITEM: " + _itemID);
			}
			return spr;
		}

		private static Sprite GetBackgroundShopIcon(string _itemID, ShopSectionWidgetData.SHOP_SECTION _type) {
			Sprite spr = assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconShopBackground(_itemID, _type));
			if (spr == null) {
				// This log names the shop section type rather than the item id.
				Debug.LogError("ICON NULL, ITEM: " + _type);
			}
			return spr;
		}

		private static bool CanApply(zaltanix.corebase.Item resource, Inventory playerInventory) {
			// Applies the same ingredient check to the item's template.
			return CanApply(resource.Template, playerInventory);
		}

		/// <summary>
		/// Returns true only when every recipe ingredient is held in at least its paired amount,
		/// and an empty recipe gives true. With recipe [A,B], amounts [2,1] and holdings of A×3 and
		/// no B, the check fails at B.
		/// </summary>
		private static bool CanApply(ItemStaticModel resourceStatic, Inventory playerInventory) {
			for (int i = 0; i < resourceStatic.CraftingMaterials.Length; ++i) {
				zaltanix.corebase.Item mat = playerInventory.GetitemByTemplate(resourceStatic.CraftingMaterials[i]);

				if (mat != null) {
					if (mat.Quantity < resourceStatic.CraftingAmount[i]) {
						return false;
					}
				} else {
					return false;
				}
			}
			return true;
		}

		public static FragmentsInfo GetCurrentFragments(RingsCharacterModel _charModel, IWarehouse<Inventory> _inventoryWarehouse) {
			// The casts throw InvalidCastException if Template or Data have other types; a null
			// Data passes through and is treated as unowned.
			return GetCurrentFragments((RingsCharacterStaticModel)_charModel.Template, (RingsCharacterDynamicModel)_charModel.Data, _inventoryWarehouse);
		}

		/// <summary>
		/// The fragment id is the first EvolutionItems entry, else "fragment_" + id, so "hero1"
		/// with no evolution items uses "fragment_hero1". The target is EvolutionQuantity[0] when
		/// owned and FragmentsToInvoke otherwise. The current count is the held quantity in
		/// "FRAGMENTS", or 0 when none is held.
		/// </summary>
		public static FragmentsInfo GetCurrentFragments(RingsCharacterStaticModel charStaticModel, RingsCharacterDynamicModel charDynamicModel, IWarehouse<Inventory> _inventoryWarehouse) {
			string fragmentItemID = string.Empty;
			int fragmentsNeededItem = 0;

			bool hasDynamicModel = charDynamicModel != null;

			if (charStaticModel.EvolutionItems != null && charStaticModel.EvolutionItems.Length > 0) {
				fragmentItemID = charStaticModel.EvolutionItems[0];
			} else {
				fragmentItemID = "fragment_" + charStaticModel.id;
			}
			fragmentsNeededItem = (hasDynamicModel) ? charStaticModel.EvolutionQuantity[0] : charStaticModel.FragmentsToInvoke;

			Inventory inv = _inventoryWarehouse.Find("FRAGMENTS");
			zaltanix.corebase.Item item = inv.GetitemByTemplate(fragmentItemID);

			int current = 0;
			if (item != null) {
				current = item.Quantity;
			}			
			return new FragmentsInfo() {
				current = current,
				max = fragmentsNeededItem
			};
		}

		/// <summary>
		/// Only a level-0 skill can be blocked, and then only when the tier at index 0 is not
		/// "TIER-0". For tiers ["TIER-1", …] a level-0 skill is blocked, while any level above 0
		/// never is.
		/// </summary>
		private static bool IsDynamicSkillBlocked(ModelFactory factory, SkillDynamicModel _dynamicSkill) {
			RingsSkillModel skillModel = factory.GetSkillModel(_dynamicSkill.id);
			List<string> tiers = new List<string>(skillModel.template.level_up_tiers);
			int index = Mathf.Clamp(_dynamicSkill.level, 0, tiers.Count - 1);
			string keyTier = tiers[index];
			if (_dynamicSkill.level == 0) {
				return (keyTier.Equals("TIER-0")) ? false : true;
			}
			return false;
 		}
		#region Externos
		/// <summary>
		/// Public entry points each wrap one lookup in a set-and-clear of the shared field. This
		/// one passes the caller's icon type instead of the fixed QUAD used internally.
		/// </summary>
		public static Sprite GetCharacterIcon(string _view, IAssetProvider _assetProvider, ConfigResources.TYPE_ICON _type) {
			assetProvider = _assetProvider;

			string strIcon = ConfigResources.GetIconCharacter(_view, _type);
			Sprite spr = assetProvider.ProvideResourceByName<Sprite>(strIcon);
			
			assetProvider = null;

			return spr;
		}

		/// <summary>
		/// The extra provider parameter selects this public overload over the private one of the
		/// same name, which does the lookup.
		/// </summary>
		public static Sprite GetCraftingIcon(string _itemID, IAssetProvider _assetProvider) {
			assetProvider = _assetProvider;
			
			Sprite spr = GetCraftingIcon(_itemID);

			assetProvider = null;

			return spr;
		}

		public static Sprite GetDefaultIcon(string _itemID, IAssetProvider _assetProvider) {
			assetProvider = _assetProvider;
			
			Sprite spr = GetDefaultIcon(_itemID);
			
			assetProvider = null;

			return spr;
		}

		public static Sprite GetDefaultBigIcon(string _itemID, IAssetProvider _assetProvider) {
			assetProvider = _assetProvider;
			
			Sprite spr = GetDefaultBigIcon(_itemID);
			
			assetProvider = null;

			return spr;
		}

		public static Sprite GetShopBackground(string _itemID, ShopSectionWidgetData.SHOP_SECTION _type, IAssetProvider _assetProvider) {
			assetProvider = _assetProvider;

			Sprite spr = GetBackgroundShopIcon(_itemID, _type);

			assetProvider = null;

			return spr;
		}
		#endregion
	}
}
