using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using zaltanix;
using zaltanix.corebase;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Buildings;
using Zaltanix.Rings.Camera;
using Zenject;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// The city's spots, its child placeholders, with the player's buildings standing on them. While
	/// touch on the city is on, a tap on a free spot of the building readied for construction chooses
	/// it, and a tap on a building flies the camera to it.
	/// </summary>
	public class BuildingConstructorManager : MonoBehaviour
	{
		public List<BuildingPlaceholder> placeholders = new List<BuildingPlaceholder>();

		[Inject]
		private RingsBuildingSystem buildingSystem;
		[Inject(Id = "localplayer")]
		private IGameDynamicModel gameDynamicModel;

		private string pendingTemplateId;
		private BuildingPlaceholder chosenPlaceholder;
		private bool touchSubscribed;

		private BuildingConstruictionMenuUI ConstructionMenu
		{
			get { return MenuProvider.GetMenu<BuildingConstruictionMenuUI>(TYPE_MENU.BuildingConstructionMenuUI); }
		}

		public void Setup()
		{
			placeholders = new List<BuildingPlaceholder>(GetComponentsInChildren<BuildingPlaceholder>(true));
			RingsGameDynamicModel player = (RingsGameDynamicModel)gameDynamicModel;
			foreach (BuildingPlaceholder placeholder in placeholders)
			{
				placeholder.building.SetActive(player.HasBuilding(placeholder.GetBuildingTemplateId()));
			}
		}

		/// <summary>
		/// Readies a building of that template and shows the construction bar, whose accept button
		/// shows once its spot is chosen.
		/// </summary>
		public void PrepareBuildingAction(string templateId)
		{
			pendingTemplateId = templateId;
			chosenPlaceholder = null;
			ConstructionMenu.Initialize();
		}

		/// <summary>
		/// The bar's accept: creates the readied building on the chosen spot, where it stands once made.
		/// </summary>
		public void AcceptBuilding()
		{
			string id = buildingSystem.GetNewBuildingId(pendingTemplateId);
			if (buildingSystem.Create(id, pendingTemplateId, placeholders.IndexOf(chosenPlaceholder)) == ErrorCodes.BuildingsNone)
			{
				chosenPlaceholder.building.SetActive(true);
			}
			CancelBuilding();
		}

		/// <summary>
		/// The bar's cancel: drops the readied building and hides the bar.
		/// </summary>
		public void CancelBuilding()
		{
			pendingTemplateId = null;
			chosenPlaceholder = null;
			ConstructionMenu.FreeResources();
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
			BuildingPlaceholder placeholder = gesture.touchedObject != null ? gesture.touchedObject.GetComponentInParent<BuildingPlaceholder>() : null;
			if (placeholder == null)
			{
				return;
			}
			if (pendingTemplateId == null)
			{
				if (placeholder.building.activeSelf)
				{
					UnityEngine.Camera.main.GetComponent<BuildingPortraitCamera>().ShowPortrait(placeholder.building, null);
				}
			}
			else if (placeholder.GetBuildingTemplateId() == pendingTemplateId && !placeholder.building.activeSelf)
			{
				chosenPlaceholder = placeholder;
				ConstructionMenu.ShowAcceptButton();
			}
		}
	}
}
