/*
 * Holds the mutable game state as six string-keyed dictionaries (players, characters, items,
 * buildings, inventories, progress) plus a single main character, and exposes them through
 * IGameDynamicModel using base model types. Callers read, replace, remove and count entries by id,
 * and can serialize each dictionary on its own through the injected IJsonSystem. During JSON
 * deserialization the dictionary setters pass the incoming data to IJsonSystem.PopulateDictionary
 * along with the existing backing dictionary. The backing dictionaries created at construction are
 * therefore never reassigned by this class. _jsonSystem must be injected before the model is
 * deserialized or serialized, since both paths go through it.
 */
using zaltanix.core.model.character;
using zaltanix.json;
using zaltanix.buildings;
using Zaltanix.Core.Game.Base.Model.Progress;
using System.Collections.Generic;
using Zenject;
using Newtonsoft.Json;

namespace zaltanix.corebase
{
    public class GameDynamicModel<TPlayer, TCharacter, TItems, TBuilding, TInventory, TProgress> : IGameDynamicModel
        where TPlayer : PlayerDynamicModel
        where TCharacter : CharacterDynamicModel, new()
        where TItems : ItemDynamicModel
        where TBuilding : BuildingDynamicModel
        where TInventory : InventoryDynamicModel
        where TProgress : ProgressDynamicModel
    {
        /// <summary>
        /// Reuse makes Json.NET fill the existing main_player instance instead of constructing a
        /// new one, so the object created here keeps its identity across loads.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Reuse)]
        public TCharacter main_player = new TCharacter();
        /// <summary>
        /// Replace makes the serializer build a fresh dictionary and hand it to the setter; the
        /// setter never assigns the backing field, so _players keeps its identity, and the five
        /// properties below work the same way.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TPlayer> players
        {
            get { return _players; }
            set { _jsonSystem.PopulateDictionary(_players, value); }
        }
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TCharacter> characters
        {
            get { return _characters; }
            set { _jsonSystem.PopulateDictionary(_characters, value); }
        }
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TItems> items
        {
            get { return _items; }
            set { _jsonSystem.PopulateDictionary(_items, value); }
        }
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TBuilding> buildings
        {
            get { return _buildings; }
            set { _jsonSystem.PopulateDictionary(_buildings, value); }
        }
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TInventory> inventories
        {
            get { return _inventories; }
            set { _jsonSystem.PopulateDictionary(_inventories, value); }
        }
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, TProgress> progress
        {
            get { return _progress; }
            set { _jsonSystem.PopulateDictionary(_progress, value); }
        }
        /// <summary>
        /// Backing stores, created here; this class only mutates them in place or passes them to
        /// PopulateDictionary.
        /// </summary>
        protected Dictionary<string, TPlayer> _players = new Dictionary<string, TPlayer>();
        protected Dictionary<string, TCharacter> _characters = new Dictionary<string, TCharacter>();
        protected Dictionary<string, TItems> _items = new Dictionary<string, TItems>();
        protected Dictionary<string, TBuilding> _buildings = new Dictionary<string, TBuilding>();
        protected Dictionary<string, TInventory> _inventories = new Dictionary<string, TInventory>();
        protected Dictionary<string, TProgress> _progress = new Dictionary<string, TProgress>();

        [Inject]
        protected IJsonSystem _jsonSystem;

        /// <summary>
        /// These return the live key collections, so they reflect later Set and Remove calls, and
        /// changing a dictionary while one of them is being enumerated makes the enumeration throw
        /// InvalidOperationException.
        /// </summary>
        public IEnumerable<string> Players { get { return players.Keys; } }
        public IEnumerable<string> Characters { get { return characters.Keys; } }
        public IEnumerable<string> Items { get { return items.Keys; } }
        public IEnumerable<string> Buildings { get { return buildings.Keys; } }
        public IEnumerable<string> Inventories { get { return inventories.Keys; } }
        public IEnumerable<string> Progress { get { return progress.Keys; } }

        public PlayerDynamicModel GetPlayer(string id)
        {
            // Uses the indexer, so an unknown id throws KeyNotFoundException, unlike the
            // TryGetValue lookups below, which return null.
            return players[id] as PlayerDynamicModel;
        }

        public CharacterDynamicModel GetMainCharacter()
        {
            return main_player as CharacterDynamicModel;
        }

        public CharacterDynamicModel GetCharacter(string id)
        {
            // The reserved id "MAIN_PLAYER" maps to main_player, which is kept outside the
            // characters dictionary; any other id missing from characters yields null because
            // TryGetValue leaves value at its default.
            if (id == "MAIN_PLAYER")
            {
                return main_player;
            }
            TCharacter value;
            characters.TryGetValue(id, out value);
            return value as CharacterDynamicModel;
        }

        public ItemDynamicModel GetItem(string id)
        {
            TItems value;
            items.TryGetValue(id, out value);
            return value as ItemDynamicModel;
        }

        public BuildingDynamicModel GetBuilding(string id)
        {
            TBuilding value;
            buildings.TryGetValue(id, out value);
            return value as BuildingDynamicModel;
        }

        public InventoryDynamicModel GetInventory(string id)
        {
            TInventory value;
            inventories.TryGetValue(id, out value);
            return value as InventoryDynamicModel;
        }

        public InventoryDynamicModel GetInventoryByTemplateId(string templateId)
        {
            // Linear scan in dictionary enumeration order that returns the first inventory whose
            // templateId matches, or null when none does; with several inventories of one
            // template, the result is whichever is enumerated first.
            foreach (KeyValuePair<string, TInventory> entry in inventories)
            {
                var inventory = entry.Value as InventoryDynamicModel;
                if (inventory.templateId == templateId)
                {
                    return entry.Value as InventoryDynamicModel;
                }
            }
            return null;
        }

        public ProgressDynamicModel GetProgressByTemplateId(string templateId)
        {
            TProgress value;
            // The template id is used directly as the dictionary key, so this finds only entries
            // that SetProgress stored under their template id.
            progress.TryGetValue(templateId, out value);
            return value as ProgressDynamicModel;
        }

        public void SetPlayer(string id, PlayerDynamicModel player)
        {
            // The argument is cast with as to the concrete type parameter, so it must be an
            // instance of TPlayer for a non-null entry to be stored; the same holds for every Set
            // method below, and an existing key is overwritten.
            players[id] = player as TPlayer;
        }

        public void SetCharacter(string id, CharacterDynamicModel character)
        {
            characters[id] = character as TCharacter;
        }

        public void SetItem(string id, ItemDynamicModel item)
        {
            items[id] = item as TItems;
        }

        public void SetBuilding(string id, BuildingDynamicModel building)
        {
            buildings[id] = building as TBuilding;
        }

        public void SetInventory(string id, InventoryDynamicModel inventory)
        {
            inventories[id] = inventory as TInventory;
        }

        public void SetProgress(string id, ProgressDynamicModel value)
        {
            progress[id] = value as TProgress;
        }

        public void RemovePlayer(string id)
        {
            // Dictionary.Remove does nothing for ids that are not present, so removing twice has
            // no effect.
            players.Remove(id);
        }

        public void RemoveCharacter(string id)
        {
            characters.Remove(id);
        }

        public void RemoveItem(string id)
        {
            items.Remove(id);
        }

        public void RemoveBuilding(string id)
        {
            buildings.Remove(id);
        }

        public void RemoveInventory(string id)
        {
            inventories.Remove(id);
        }

        public void RemoveProgress(string id)
        {
            progress.Remove(id);
        }

        public int GetPlayerCount()
        {
            return players.Count;
        }

        public int GetCharacterCount()
        {
            return characters.Count;
        }

        public int GetItemCount()
        {
            return items.Count;
        }

        public int GetBuildingCount()
        {
            return buildings.Count;
        }

        public int GetInventoryCount()
        {
            return inventories.Count;
        }

        public int GetProgressCount()
        {
            return progress.Count;
        }

        public BuildingDynamicModel[] GetBuildingsArray()
        {
            // The array is sized from Count and filled in enumeration order; an empty dictionary
            // gives an empty array, and because the array is a separate copy, changing it does not
            // alter the model.
            var array = new BuildingDynamicModel[this.buildings.Count];
            var i = 0;
            foreach (var entry in this.buildings.Values)
            {
                array[i] = entry as BuildingDynamicModel;
                i++;
            }
            return array;
        }

        public string GetSerializedPlayerData()
        {
            // Each of these serializes one dictionary alone; main_player is not part of any of
            // their outputs.
            return _jsonSystem.SerializeObject(players);
        }

        public string GetSerializedCharacterData()
        {
            return _jsonSystem.SerializeObject(characters);
        }

        public string GetSerializedItemsData()
        {
            return _jsonSystem.SerializeObject(items);
        }

        public string GetSerializedBuildingsData()
        {
            return _jsonSystem.SerializeObject(buildings);
        }

        public string GetSerializedInventoryData()
        {
            return _jsonSystem.SerializeObject(inventories);
        }

        public string GetSerializedProgressData()
        {
            return _jsonSystem.SerializeObject(progress);
        }

        public void Save()
        {
        }

        public void Clear()
        {
            // Empties the six dictionaries in place and keeps their instances; main_player is left
            // unchanged.
            players.Clear();
            characters.Clear();
            items.Clear();
            buildings.Clear();
            inventories.Clear();
            progress.Clear();
        }
    }
}
