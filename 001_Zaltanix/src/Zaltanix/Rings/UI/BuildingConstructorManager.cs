using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using zaltanix.buildings;
using Zenject;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// Places buildings on the city's spots, which are its child placeholders: a building readied
	/// for construction is built when its spot is tapped, while touch on the city is on.
	/// </summary>
	public class BuildingConstructorManager : MonoBehaviour
	{
		private const string CONSTRUCTION_MENU = "BuildingConstructionMenuUI";

		public List<BuildingPlaceholder> placeholders = new List<BuildingPlaceholder>();

		[Inject]
		private BuildingSystem buildingSystem;

		private string pendingTemplateId;
		private bool touchSubscribed;

		public void Setup()
		{
			placeholders = new List<BuildingPlaceholder>(GetComponentsInChildren<BuildingPlaceholder>(true));
		}

		/// <summary>
		/// Readies a building of that template and shows the construction bar until its spot is tapped.
		/// </summary>
		public void PrepareBuildingAction(string templateId)
		{
			pendingTemplateId = templateId;
			DoozyUI.UIManager.ShowUiElement(CONSTRUCTION_MENU);
		}

		public void SubscribeTouch(bool _active)
		{
			if (_active && !touchSubscribed)
			{
				EasyTouch.On_SimpleTap += HandleOn_SimpleTap;
			}
			else if (!_active && touchSubscribed)
			{
				EasyTouch.On_SimpleTap -= HandleOn_SimpleTap;
			}
			touchSubscribed = _active;
		}

		private void HandleOn_SimpleTap(Gesture gesture)
		{
			if (string.IsNullOrEmpty(pendingTemplateId) || gesture.touchedObject == null)
			{
				return;
			}
			BuildingPlaceholder placeholder = gesture.touchedObject.GetComponentInParent<BuildingPlaceholder>();
			if (placeholder != null && placeholder.GetBuildingTemplateId() == pendingTemplateId)
			{
				buildingSystem.Create(buildingSystem.GetNewBuildingId(pendingTemplateId), pendingTemplateId);
				pendingTemplateId = null;
				DoozyUI.UIManager.HideUiElement(CONSTRUCTION_MENU);
			}
		}
	}
}
