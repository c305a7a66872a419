// The host's part: scene 1's city, as the scene file would hold it.
using System.Collections.Generic;
using System.Linq;
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using zaltanix.corebase;
using Zaltanix.Rings.Camera;
using Zaltanix.Rings.UI;
using Zenject;

namespace Host
{
	/// <summary>
	/// The city: a spot for each building of the static data, round its centre, each holding its
	/// building, hidden until the player has one; the close-up camera's helper point; the construction
	/// bar's accept and cancel buttons, and the building picker's card.
	/// </summary>
	public static class CityScreen
	{
		/// <summary>The buildings whose objects the game's code finds by name.</summary>
		private static readonly Dictionary<string, string> BuildingNames = new Dictionary<string, string> { { "INVOCATION", "Summon_Build" } };

		private const float Radius = 3;

		public static void Build(GameObject city)
		{
			BuildingConstructorManager manager = city.GetComponentInChildren<BuildingConstructorManager>();
			string[] templates = ProjectContext.Instance.Container.Resolve<IGameStaticModel>().Buildings.ToArray();
			for (int i = 0; i < templates.Length; i++)
			{
				BuildingPlaceholder spot = Game.CreateChild<BuildingPlaceholder>(manager, "Spot_" + templates[i]);
				float angle = 2 * Mathf.PI * i / templates.Length;
				spot.transform.position = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * Radius;
				spot.buildingTemplateId = templates[i];
				spot.building = new GameObject(BuildingNames.TryGetValue(templates[i], out string name) ? name : templates[i] + "_Build");
				spot.building.transform.SetParent(spot.transform, false);
				spot.building.SetActive(false);
				if (name == "Summon_Build")
					spot.building.AddComponent<ParticlesEvents>();
			}

			BattleSceneBuilder.Set(Object.FindObjectOfType<BuildingPortraitCamera>(), "goHelper", new GameObject("PortraitHelper"));

			BuildingConstruictionMenuUI bar = Game.Root<BuildingConstruictionMenuUI>();
			BattleSceneBuilder.Set(bar, "buttonAccept", BarButton(bar, "AcceptButton", manager.AcceptBuilding));
			BattleSceneBuilder.Set(bar, "buttonCancel", BarButton(bar, "CancelButton", manager.CancelBuilding));

			BuildingSelectionMenu picker = Game.Root<BuildingSelectionMenu>();
			BuildingCardWidget card = Game.CreateChild<BuildingCardWidget>(SceneFiller.Prefabs(picker), "BuildingCard");
			BattleSceneBuilder.Button(card.gameObject, card.ButtonClick);
			picker.buildingCardWidget = card.gameObject;
		}

		private static UIButton BarButton(Component bar, string name, UnityEngine.Events.UnityAction onClick)
		{
			UIButton button = Game.CreateChild<UIButton>(bar, name);
			button.gameObject.AddComponent<Button>().onClick.AddListener(onClick);
			return button;
		}
	}
}
