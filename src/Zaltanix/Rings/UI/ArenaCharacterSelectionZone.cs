/*
 * Holds the team placeholder objects assigned in the inspector. GetPlaceHolders returns that same
 * list reference rather than a copy, so callers see, and can change, the stored list.
 */
using zaltanix.corebase;
using Zaltanix.Messaging;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Gameplay;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.UI.Widgets;
using Newtonsoft.Json;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.Rings.UI
{
    public class ArenaCharacterSelectionZone : MonoBehaviour
    {
        [SerializeField]
        private List<GameObject> teamPlaceholders = new List<GameObject>();

        public List<GameObject> GetPlaceHolders()
        {
            return teamPlaceholders;
        }
    }
}
