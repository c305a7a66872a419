/*
 * A test menu for buildings. It lists the building system's buildings in an EnhancedScroller, lets
 * the user pick a template or a listed building, and calls BuildingSystem's create, build, cancel,
 * finish, collect and boost actions, showing the result of each. Initialize must be called before
 * use: the first call fetches its services from the scene's Zenject container, and every call
 * resets the selection and labels. Update advances building timers each frame, finishes builds
 * whose time is up and refreshes the selected building's time label. Resource totals are read
 * again after each successful action.
 */
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.corebase.user;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using Zenject;
using static zaltanix.ErrorCodes;

namespace zaltanix.game.ui
{
    public class CityBuildingMenu : MonoBehaviour, IEnhancedScrollerDelegate
    {
        public EnhancedScroller buildingsScroller;
        public BuildingCellView buildingsCellViewPrefab;
        public TMP_Dropdown templateIdDropdown;
        public TMP_Text timeLeftLabel;
        public TMP_Text statsLabel;
        public TMP_Text resultLabel;
        public TMP_Text resourcesLabel;

        /// <summary>
        /// Doubles as the resolved flag: Initialize looks services up only while this is null.
        /// </summary>
        private DiContainer _container;
        private BuildingSystem _buildingSystem;
        private Building _selectedBuilding;
        private IGameStaticModel _gameStaticModel;
        private UserController _userController;
        private UserView _userView;
        public void Initialize()
        {
            if(_container == null)
            {
                buildingsScroller.Delegate = this;
                // Uses whichever SceneContext FindObjectOfType returns; UserView is resolved by
                // the id "localUserView".
                _container = FindObjectOfType<SceneContext>().Container;
                _buildingSystem = _container.Resolve<BuildingSystem>();
                _gameStaticModel = _container.Resolve<IGameStaticModel>();
                _userController = _container.Resolve<UserController>();
                _userView = _container.Resolve<UserView>("localUserView");
            }
            _selectedBuilding = null;
            // Init runs on every Initialize call, before ReloadData asks for the building count.
            _buildingSystem.Init();
            InitializeTemplateIdsDropdown();
            buildingsScroller.ReloadData();
            timeLeftLabel.text = string.Empty;
            statsLabel.text = "NO BUILDING SELECTED";
            resultLabel.text = string.Empty;
            RefreshResources();
        }

        private void Update()
        {
            // Before the first Initialize this block is skipped, and with no selection the label
            // below reads "NO BUILDING SELECTED".
            if (_buildingSystem != null)
            {
                // UpdateTime is called once per frame, before any building is checked.
                _buildingSystem.UpdateTime();
                for (int i = 0; i < _buildingSystem.buildings.Count; ++i)
                {
                    Building building = _buildingSystem.buildings[i];
                    // A build found complete is finished and skips the boost update this frame;
                    // every other boosted building, including one still under construction, has
                    // its boost state refreshed.
                    if (building.IsBuilding && _buildingSystem.CheckBuildCompletion(building.Id))
                    {
                        FinishBuild(building);
                    }
                    else if (building.IsBoosted)
                    {
                        _buildingSystem.UpdateBoostState(building.Id);
                    }
                }
            }
            if (_selectedBuilding != null)
            {
                // For a building 30 seconds from done and not boosted, the label reads "BUILD TIME
                // LEFT: 30s, BOOST TIME LEFT: 0s".
                string timeLeftLabelText = "BUILD TIME LEFT: ";
                if (_selectedBuilding.IsBuilding)
                {
                    int buildRemainingTime = _buildingSystem.CalculateBuildRemainingTime(_selectedBuilding.Id, _selectedBuilding.Level);
                    timeLeftLabelText += buildRemainingTime + "s";
                }
                else
                {
                    timeLeftLabelText += "0s";
                }
                timeLeftLabelText += ", BOOST TIME LEFT: ";
                if(_selectedBuilding.IsBoosted)
                {
                    int boostRemainingTime = _buildingSystem.CalculateRemainingBoostTime(_selectedBuilding.Id);
                    timeLeftLabelText += boostRemainingTime + "s";
                }
                else
                {
                    timeLeftLabelText += "0s";
                }
                timeLeftLabel.text = timeLeftLabelText;
            }
            else
            {
                timeLeftLabel.text = "NO BUILDING SELECTED";
            }

        }

        private void InitializeTemplateIdsDropdown()
        {
            templateIdDropdown.ClearOptions();
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            // Options are the template ids in the static model's order, so an option's text is
            // itself the template id read back on create.
            foreach (string templateId in _gameStaticModel.Buildings)
            {
                BuildingStaticModel data = _gameStaticModel.GetBuilding(templateId);
                list.Add(templateId);
            }
            templateIdDropdown.AddOptions(list);
        }

        /// <summary>
        /// Given to every cell as its callback, so tapping a cell selects that building and redraws
        /// its stats.
        /// </summary>
        private void SetSelectedBuilding(Building building)
        {
            _selectedBuilding = building;
            RefreshStats();
        }

        private void RefreshStats()
        {
            if(_selectedBuilding == null)
            {
                statsLabel.text = "NO BUILDING SELECTED";
            }
            else
            {
                statsLabel.text = _selectedBuilding.Id+", template: "+_selectedBuilding.TemplateId+", level: "+_selectedBuilding.Level;
            }
        }

        /// <summary>
        /// Scroller delegate: one cell per building in the system's list order, each a fixed 200
        /// units tall.
        /// </summary>
        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            return _buildingSystem.buildings.Count;
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            return 200.0f;
        }

        public IEnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            // A cell view for the prefab is taken from the scroller, renamed after its data index
            // and filled with the building at that index.
            BuildingCellView buildingCellView = scroller.GetCellView(buildingsCellViewPrefab) as BuildingCellView;
            buildingCellView.name = "Cell " + dataIndex.ToString();
            Building building = _buildingSystem.buildings[dataIndex];
            buildingCellView.SetData(building);
            buildingCellView.SetCallback(SetSelectedBuilding);
            return buildingCellView;
        }

        private void RefreshResources()
        {
            // With resources a and b holding 5 and 0, the label reads "a: 5, b: 0", since a
            // separator is added before every entry but the first.
            string resourcesText = string.Empty;
            foreach (string resourceId in _gameStaticModel.Resources)
            {
                if (resourcesText.Length > 0)
                {
                    resourcesText += ", ";
                }
                int amount = 0;
                amount = _userController.GetResourceAmount(resourceId);
                resourcesText += resourceId+": "+amount;
            }
            resourcesLabel.text = resourcesText;
        }

        private void RefreshResultLabel(int error)
        {
            // Any code other than BuildingsNone is shown as its raw number.
            if (error != BuildingsNone)
            {
                resultLabel.text = "ERROR: "+error;
            }
            else
            {
                resultLabel.text = "SUCCESS";
            }
        }

        /// <summary>
        /// Called from Update, so the result label also shows automatic finishes; stats are redrawn
        /// only when the finished building is the selected one.
        /// </summary>
        private void FinishBuild(Building building)
        {
            int error = _buildingSystem.FinishBuild(building.Id);
            RefreshResultLabel(error);
            if (_selectedBuilding == building)
            {
                RefreshStats();
            }
        }

        public void OnCreateButtonClick()
        {
            string templateId = templateIdDropdown.options[templateIdDropdown.value].text;
            // A fresh id is requested for the template before Create; on failure nothing is
            // refreshed and the list keeps its old rows.
            string buildingId = _buildingSystem.GetNewBuildingId(templateId);
            int error = _buildingSystem.Create(buildingId, templateId);
            RefreshResultLabel(error);
            if (error != BuildingsNone)
            {
                return;
            }
            RefreshResources();
            buildingsScroller.ReloadData();
        }

        /// <summary>
        /// Same flow as OnCreateButtonClick, but through CreateInstantly.
        /// </summary>
        public void OnCreateInstantlyButtonClick()
        {
            string templateId = templateIdDropdown.options[templateIdDropdown.value].text;
            string buildingId = _buildingSystem.GetNewBuildingId(templateId);
            int error = _buildingSystem.CreateInstantly(buildingId, templateId);
            RefreshResultLabel(error);
            if (error != BuildingsNone)
            {
                return;
            }
            RefreshResources();
            buildingsScroller.ReloadData();
        }

        /// <summary>
        /// Builds the selected building at its current Level; on success resources and stats are
        /// read again, but the list is not reloaded.
        /// </summary>
        public void OnBuildButtonClick()
        {
            if(_selectedBuilding == null)
            {
                resultLabel.text = "ERROR: NO BUILDING SELECTED";
                return;
            }
            int error = _buildingSystem.Build(_selectedBuilding.Id, _selectedBuilding.Level);
            RefreshResultLabel(error);
            if (error != BuildingsNone)
            {
                return;
            }
            RefreshResources();
            RefreshStats();

        }

        public void OnBuildInstantlyButtonClick()
        {
            if(_selectedBuilding == null)
            {
                resultLabel.text = "ERROR: NO BUILDING SELECTED";
                return;
            }
            int error = _buildingSystem.BuildInstantly(_selectedBuilding.Id, _selectedBuilding.Level);
            RefreshResultLabel(error);
            if (error != BuildingsNone)
            {
                return;
            }
            RefreshResources();
            RefreshStats();

        }

        public void OnCancelButtonClick()
        {
            if(_selectedBuilding == null)
            {
                resultLabel.text = "ERROR: NO BUILDING SELECTED";
                return;
            }
            int error = _buildingSystem.CancelBuild(_selectedBuilding.Id);
            RefreshResultLabel(error);
            if (error != BuildingsNone)
            {
                return;
            }
            // A negative Level after a successful cancel clears the selection and reloads the
            // list, so RefreshStats then shows no building selected.
            if(_selectedBuilding.Level < 0)
            {
                _selectedBuilding = null;
                buildingsScroller.ReloadData();
            }
            RefreshResources();
            RefreshStats();
        }

        public void OnFinishBuildInstantlyButtonClick()
        {
            if(_selectedBuilding == null)
            {
                resultLabel.text = "ERROR: NO BUILDING SELECTED";
                return;
            }
            int error = _buildingSystem.FinishBuildInstantly(_selectedBuilding.Id);
            RefreshResultLabel(error);
            if (error != BuildingsNone)
            {
                return;
            }
            // Only resources are redrawn here; stats and the list stay as they were.
            RefreshResources();
        }

        public void OnCollectResourcesButtonClick()
        {
            if(_selectedBuilding == null)
            {
                resultLabel.text = "ERROR: NO BUILDING SELECTED";
                return;
            }
            // No error code is returned here: the value is the amount collected, and the label
            // always reports success.
            int resourceAmount = _buildingSystem.CollectResources(_selectedBuilding.Id);
            BuildingStaticModel buildingData = _gameStaticModel.GetBuilding(_selectedBuilding.TemplateId);
            // The produced resource id is indexed by the current Level, so a level 2 building
            // reads the third entry of resource_produced.
            string resourceId = buildingData.resource_produced[_selectedBuilding.Level];
            resultLabel.text = "SUCCESS, resources collected: "+resourceAmount+", resource id: "+resourceId;
            RefreshResources();
        }

        public void OnBoostProductionButtonClick()
        {
            if(_selectedBuilding == null)
            {
                resultLabel.text = "ERROR: NO BUILDING SELECTED";
                return;
            }
            int error = _buildingSystem.BoostProduction(_selectedBuilding.Id);
            RefreshResultLabel(error);
            if (error != BuildingsNone)
            {
                return;
            }
            RefreshResources();
        }
    }
}
