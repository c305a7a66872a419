/*
 * Holds one gacha prize. The type, json, value and highlight members are marked for Json.NET. The
 * Type property turns the type string into a GachaType, with NONE passed as the fallback. The two
 * string arrays are plain public fields.
 */
using System;
using Zaltanix.Core.Game;
using Zaltanix.Core.Game.Utils.ExtensionMethods;
using zaltanix.coreserver.gachas;
using Newtonsoft.Json;
using UnityEngine;

namespace zaltanix.coreserver.calls.gachas
{
    public class GachaPrizesModel 
    {
        [JsonProperty] protected string type;

        [JsonProperty] public readonly string json;

        [JsonProperty] public readonly int value;

        [JsonProperty] public readonly bool highlight;

        public string[] items_created;
        
        public string[] characters_created;
        
        [JsonIgnore]
        public GachaType Type => type.ToEnum(GachaType.NONE);

        /// <summary>
        /// This public parameterless constructor lets Json.NET create an instance before it assigns
        /// the members.
        /// </summary>
        public GachaPrizesModel()
        {
        }

        /// <summary>
        /// This protected constructor is for subclasses. The two arrays are stored by reference,
        /// not copied.
        /// </summary>
        protected GachaPrizesModel(string type, string json, int value, bool highlight, string[] items_created, string[] characters_created)
        {
            this.type = type;
            this.json = json;
            this.value = value;
            this.highlight = highlight;
            this.items_created = items_created;
            this.characters_created = characters_created;
        }
    }
}
