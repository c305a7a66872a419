/*
 * Lists, as cards, every building the local player does not own, sorted by first build cost, and
 * reuses a pool of card objects between openings. Picking a card compares the building's first
 * cost with the player's stock of its first resource. If it is affordable the menu closes and the
 * building manager receives the template id; otherwise an error is logged.
 */
using System.Collections.Generic;
using System.Linq;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Rings.Base;
using Zenject;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
    public class BuildingSelectionMenu : BaseMenuUI
    {
        [Inject(Id = "localplayer")] private IGameDynamicModel _gameDynamicModel;

        [Inject] private IGameStaticModel _gameStaticModel;

        [Inject] public UserController _userController;
        [Inject] BuildingConstructorManager buildingManager;
        
        public GameObject buildingCardWidget;
        public GameObject grid;

        private List<GameObject> cards = new List<GameObject>();
        private List<BuildingStaticModel> buildingsToShow = new List<BuildingStaticModel>();

        public override void Initialize()
        {
            base.Initialize();
            
            // Hides all pooled cards first; only as many as there are buildings to show are
            // re-activated below.
            for (var i = 0; i < cards.Count; i++)
            {
                cards[i].SetActive(false);
            }
            
            buildingsToShow = new List<BuildingStaticModel>();
            foreach (var templateId in _gameStaticModel.Buildings)
            {
                var building = _gameStaticModel.GetBuilding(templateId);
                var ringsGameDynamicModel = (RingsGameDynamicModel) _gameDynamicModel;

                // Buildings the player already owns are left off the list.
                if (ringsGameDynamicModel.HasBuilding(templateId)) continue;
                buildingsToShow.Add(building);
            }
            // Ascending by the first entry of build_cost_1, so a cost of 50 sorts before 120; each
            // building needs at least one cost entry.
            buildingsToShow.Sort(delegate(BuildingStaticModel _a, BuildingStaticModel _b)
            {
                var a = _a.build_cost_1[0];
                var b = _b.build_cost_1[0];
                return a.CompareTo(b);
            });
            
            for (var i = 0; i < buildingsToShow.Count; i++)
            {
                GameObject card;
                if (i < cards.Count)
                {
                    card = cards[i];
                    card.SetActive(true);
                }
                else
                {
                    card = Instantiate(buildingCardWidget);
                    cards.Add(card);
                }

                // Re-parenting and the scale reset apply to reused and new cards alike.
                card.transform.parent = grid.transform;
                card.transform.localScale = Vector3.one;

                var widget = card.GetComponent<BuildingCardWidget>();
                widget.Initialize(buildingsToShow[i], OnBuildingSelected);
            }
        }

        public override void FreeResources()
        {
            base.FreeResources();
        }

        private void OnBuildingSelected(string templateId)
        {
            var building = _gameStaticModel.GetBuilding(templateId);

            // Affordable when cost ≤ stock: a cost of 100 passes with 100 held, but with 80 held
            // the error is logged and the menu stays open.
            if (building.build_cost_1[0] <= _userController.GetResourceAmount(building.build_resource_1[0]))
            {
                GoBackMenu();
                buildingManager.PrepareBuildingAction(templateId);
            }
            else
            {
                Debug.LogError("NO HAY PASTA "+building.build_resource_1[0]+" "+building.build_cost_1[0]+"/"+_userController.GetResourceAmount(building.build_resource_1[0]));
            }

            
        }
        
        protected override void BlockingMenu()
        {
        }

        protected override void UnBlockingMenu()
        {
        }
    }
}
