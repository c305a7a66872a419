/*
 * Holds game definition data (in-app and in-game offers, resources, characters, leveling, items,
 * buildings, inventories, configuration, gacha spins, bundles) plus a crcList of string pairs, all
 * in string-keyed dictionaries exposed through IGameStaticModel. After Zenject injects its fields,
 * OnInject restores the whole object from JSON cached in ObscuredPrefs under "gameData". The
 * restore is skipped when nothing is cached or when settings.forceReloadCrc is set. Save writes
 * the whole object back under that same key, so changes made through the Set methods or Clear
 * persist only once Save runs. Depending on the method, a lookup of a missing id either throws or
 * returns null.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.coreserver;
using zaltanix.json;
using zaltanix.resources;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace zaltanix.corebase
{
    public class GameStaticModel<TInApps, TInGames, TResources, TCharacters, TLeveling, TItems, TBuildings, TInventory, TConfig, TGachaSpin, TBundle>
        : IGameStaticModel
        where TInApps : InAppStaticModel
        where TInGames : InGameStaticModel
        where TResources : ResourceStaticModel
        where TCharacters : CharacterStaticModel
        where TLeveling : LevelingStaticModel
        where TItems : ItemStaticModel
        where TBuildings : BuildingStaticModel
        where TInventory : InventoryStaticModel
        where TConfig : ConfigurationStaticModel
        where TGachaSpin : GachaSpinStaticModel
        where TBundle : BundleModel
    {
        /// <summary>
        /// These are public fields, so Json.NET includes each of them when the whole object is
        /// saved or restored.
        /// </summary>
        public Dictionary<string, string> crcList = new Dictionary<string, string>();
        public Dictionary<string, TInApps> inApps = new Dictionary<string, TInApps>();
        public Dictionary<string, TInGames> inGames = new Dictionary<string, TInGames>();
        public Dictionary<string, TResources> resources = new Dictionary<string, TResources>();
        public Dictionary<string, TCharacters> characters = new Dictionary<string, TCharacters>();
        /// <summary>
        /// Declared with the base type LevelingStaticModel instead of TLeveling, so GetLeveling can
        /// return it as is.
        /// </summary>
        public Dictionary<string, LevelingStaticModel> leveling = new Dictionary<string, LevelingStaticModel>();
        public Dictionary<string, TItems> items = new Dictionary<string, TItems>();
        public Dictionary<string, TBuildings> buildings = new Dictionary<string, TBuildings>();
        public Dictionary<string, TInventory> inventories = new Dictionary<string, TInventory>();
        public Dictionary<string, TConfig> config = new Dictionary<string, TConfig>();
        public Dictionary<string, TGachaSpin> spins = new Dictionary<string, TGachaSpin>();
        public Dictionary<string, TBundle> bundles = new Dictionary<string, TBundle>();
        /// <summary>
        /// Kept in ObscuredPrefs under "lpid", separately from "gameData", so Clear and Save do not
        /// touch it; string.Empty is returned when nothing is stored.
        /// </summary>
        public string LocalUserId
        {
            get
            {
                return ObscuredPrefs.GetString("lpid", string.Empty);
            }
            set
            {
                ObscuredPrefs.SetString("lpid", value);
            }
        }
        [Inject] private IJsonSystem _jsonSystem;
        [Inject] private CoreServerSettings settings;
        /// <summary>
        /// Zenject calls [Inject] methods after injecting fields, so _jsonSystem and settings are
        /// already set when this runs.
        /// </summary>
        [Inject]
        void OnInject()
        {
            string data = ObscuredPrefs.GetString("gameData", string.Empty);
            // When forceReloadCrc is set, the cache is skipped and every dictionary stays empty as
            // constructed.
            if (data != string.Empty && !settings.forceReloadCrc)
            {
                try
                {
                    _jsonSystem.PopulateObject(data, this);
                }
                catch (System.Exception)
                {
                    // On any deserialization failure, only crcList is reset, to a new empty
                    // dictionary; the exception is logged and swallowed, so injection still
                    // completes.
                    Debug.LogError("UNABLE TO DESERIALIZE GAME STATIC DATA CONTENT. FORCING RELOAD.");
                    crcList = new Dictionary<string, string>();
                }
            }
        }

        public void Clear()
        {
            // Clears the in-memory dictionaries only; the cached "gameData" keeps its old contents
            // until Save is called.
            crcList.Clear();
            inApps.Clear();
            inGames.Clear();
            resources.Clear();
            characters.Clear();
            leveling.Clear();
            items.Clear();
            buildings.Clear();
            inventories.Clear();
            config.Clear();
            spins.Clear();
            bundles.Clear();
        }

        public void Save()
        {
            // Serializes the entire model, crcList included, as one JSON string.
            ObscuredPrefs.SetString("gameData", _jsonSystem.SerializeObject(this));
        }

        /// <summary>
        /// These are live key collections, and enumerating one throws if its dictionary changes
        /// meanwhile.
        /// </summary>
        public IEnumerable<string> Crcs { get { return crcList.Keys; } }
        public IEnumerable<string> InApps { get { return inApps.Keys; } }
        public IEnumerable<string> InGames { get { return inGames.Keys; } }
        public IEnumerable<string> Resources { get { return resources.Keys; } }
        public IEnumerable<string> Characters { get { return characters.Keys; } }
        public IEnumerable<string> Levelings { get { return leveling.Keys; } }
        public IEnumerable<string> Items { get { return items.Keys; } }
        public IEnumerable<string> Buildings { get { return buildings.Keys; } }
        public IEnumerable<string> Inventories { get { return inventories.Keys; } }
        public IEnumerable<string> Configurations { get { return config.Keys; } }
        public IEnumerable<string> GachaSpins { get { return spins.Keys; } }
        public IEnumerable<string> Bundles { get { return bundles.Keys; } }

        public string GetCrc(string id)
        {
            // Indexer lookup, so a missing id throws KeyNotFoundException; GetInApp, GetInGame,
            // GetResource, GetBuilding, GetInventory, GetGachaSpin and GetBundleModel behave the
            // same way.
            return crcList[id];
        }

        public InAppStaticModel GetInApp(string id)
        {
            return inApps[id] as InAppStaticModel;
        }

        public InGameStaticModel GetInGame(string id)
        {
            return inGames[id] as InGameStaticModel;
        }

        public ResourceStaticModel GetResource(string id)
        {
            return resources[id] as ResourceStaticModel;
        }

        public CharacterStaticModel GetCharacter(string id)
        {
            // The ContainsKey guard makes a missing character return null instead of throwing;
            // GetItem follows the same pattern.
            if (characters.ContainsKey(id))
            {
                return characters[id] as CharacterStaticModel;
            }
            else
            {
                return null;
            }
        }

        public Dictionary<string, LevelingStaticModel> GetLeveling()
        {
            // Returns the stored dictionary itself, so any change a caller makes to it modifies
            // this model directly.
            return leveling;
        }

        public ItemStaticModel GetItem(string id)
        {
            if (items.ContainsKey(id))
            {
                return items[id] as ItemStaticModel;
            }
            else
            {
                return null;
            }
        }

        public BuildingStaticModel GetBuilding(string id)
        {
            return buildings[id] as BuildingStaticModel;
        }

        public InventoryStaticModel GetInventory(string id)
        {
            return inventories[id] as InventoryStaticModel;
        }

        public ConfigurationStaticModel GetConfiguration()
        {
            // The configuration is stored under the fixed key "config"; if that entry is missing,
            // the indexer throws KeyNotFoundException.
            return config["config"] as ConfigurationStaticModel;
        }

        public GachaSpinStaticModel GetGachaSpin(string id)
        {
            return spins[id] as GachaSpinStaticModel;
        }

        public BundleModel GetBundleModel(string id)
        {
            return bundles[id] as BundleModel;
        }

        public ResourceStaticModel[] GetResourcesArray()
        {
            // Copies the resources into a new array in enumeration order; an empty dictionary
            // gives an empty array.
            var array = new ResourceStaticModel[this.resources.Count];
            var i = 0;
            foreach (var entry in this.resources.Values)
            {
                array[i] = entry as ResourceStaticModel;
                i++;
            }
            return array;
        }

        public string GetPremiumResourceId()
        {
            // Returns the id of the first resource flagged premium in enumeration order, or null
            // if none is flagged; with more than one premium resource, the result depends on that
            // order.
            foreach (var entry in resources)
            {
                var resource = entry.Value as ResourceStaticModel;
                if (resource.premium)
                {
                    return resource.id;
                }
            }
            return null;
        }

        public void SetCrc(string id, string value)
        {
            // Overwrites any existing entry for the id.
            crcList[id] = value;
        }
        public void SetInApp(string id, InAppStaticModel inApp)
        {
            // Casts with as to the concrete type parameter, so the argument must be an instance of
            // it for the stored entry to be non-null; this holds for each typed Set method below.
            inApps[id] = inApp as TInApps;
        }

        public void SetInGame(string id, InGameStaticModel inGame)
        {
            inGames[id] = inGame as TInGames;
        }

        public void SetResource(string id, ResourceStaticModel resource)
        {
            resources[id] = resource as TResources;
        }

        public void SetCharacter(string id, CharacterStaticModel character)
        {
            characters[id] = character as TCharacters;
        }

        public void SetLeveling(string id, LevelingStaticModel leveling)
        {
            // The value is cast to TLeveling and then stored in a dictionary typed with the base
            // LevelingStaticModel.
            this.leveling[id] = leveling as TLeveling;
        }

        public void SetItem(string id, ItemStaticModel item)
        {
            items[id] = item as TItems;
        }

        public void SetBuilding(string id, BuildingStaticModel building)
        {
            buildings[id] = building as TBuildings;
        }

        public void SetInventory(string id, InventoryStaticModel inventory)
        {
            inventories[id] = inventory as TInventory;
        }


        public void SetGachaSpin(string id, GachaSpinStaticModel gachaSpin)
        {
            spins[id] = gachaSpin as TGachaSpin;
        }

        public string GetSerializedCrcData()
        {
            // Each of these serializes a single dictionary, independent of the "gameData" cache
            // that Save writes.
            return _jsonSystem.SerializeObject(crcList);
        }

        public string GetSerializedInAppData()
        {
            return _jsonSystem.SerializeObject(inApps);
        }

        public string GetSerializedInGameData()
        {
            return _jsonSystem.SerializeObject(inGames);
        }

        public string GetSerializedResourceData()
        {
            return _jsonSystem.SerializeObject(resources);
        }

        public string GetSerializedCharacterData()
        {
            return _jsonSystem.SerializeObject(characters);
        }

        public string GetSerializedLevelingData()
        {
            return _jsonSystem.SerializeObject(leveling);
        }

        public string GetSerializedItemData()
        {
            return _jsonSystem.SerializeObject(items);
        }

        public string GetSerializedBuildingData()
        {
            return _jsonSystem.SerializeObject(buildings);
        }

        public string GetSerializedInventoryData()
        {
            return _jsonSystem.SerializeObject(inventories);
        }

        public string GetSerializedConfigurationData()
        {
            return _jsonSystem.SerializeObject(config);
        }

        public string GetSerializedGachaSpinData()
        {
            return _jsonSystem.SerializeObject(spins);
        }
    }
}
