/*
 * Runs after the additive scene loads, finds the tagged character-selection zone, hands it to the
 * defense menu and hides it. It also gives the battle menu the same zone object and the zone
 * manager's placeholder list, so both menus share one zone.
 */
using UnityEngine;
using Zaltanix.Core.Game.AssetsProviders;
using Zenject;
using zaltanix.core.model.character;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Base.Tasks;
using Zaltanix.Rings.UI;

namespace Zaltanix.Rings.UI
{
    public class TaskLoadArenaCharacterSelectionZone : TaskLoadAdditiveScene
    {
        [SerializeField] SetDefenseMenu defenseMenu;
        [SerializeField] BattleCharacterSelectionMenu battleMenu;

        public override void DoBeforeComplete()
        {
            // FindGameObjectWithTag returns null when no active object has the tag, and the next
            // call then throws.
            GameObject selectionZone = GameObject.FindGameObjectWithTag("ArenaCharacterSelectionZone"); 
            defenseMenu.SetSelectionZone(selectionZone);
            selectionZone.gameObject.SetActive(false);

            CharacterSelectionManager characterSelectionManager = selectionZone.GetComponent<CharacterSelectionManager>();
            battleMenu.teamPlaceholders = characterSelectionManager.teamPlaceholders;
            battleMenu.selectionZone = selectionZone;
        }
    }
}
