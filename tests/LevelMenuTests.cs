using System.Linq;
using System.Reflection;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.UI.Menus;
using Zaltanix.UI.Widgets;
using Zenject;

/// <summary>
/// The campaign's level list of a zone, with the levels the login brings: CHAPTER1 has two easy levels (one wave
/// of a slime; two waves, two slimes then a golem) and one medium level (a golem and a slime), each costing
/// energy.
/// </summary>
public class LevelMenuTests
{
	private static void Set(object owner, string field, object value)
	{
		owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);
	}

	private static LevelMenu Open()
	{
		Game.Start();
		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Game", 3f));
		var card = Game.Create<AreaWidget>("AreaWidget");
		SceneFiller.Fill(new[] { card.gameObject });
		card.gameObject.SetActive(false);
		var menu = Game.Create<LevelMenu>("LevelMenu");
		Set(menu, "AreaWidgetPrefab", card.gameObject);
		var content = new GameObject("Content");
		content.transform.SetParent(menu.transform, false);
		Set(menu, "scrollContentTransform", content.transform);
		var container = new DiContainer(ProjectContext.Instance.Container);
		container.Bind<IAssetProvider>().To<ResourcesAssetProvider>().AsSingle();
		container.Inject(menu);
		return menu;
	}

	private static AreaWidget[] Cards(LevelMenu menu)
	{
		return menu.transform.Find("Content").GetComponentsInChildren<AreaWidget>();
	}

	[Fact]
	public void AZoneShowsACardPerLevelOfTheChosenDifficultyWithItsCostAndWaves()
	{
		LevelMenu menu = Open();
		menu.Setup("CHAPTER1", null, null);
		AreaWidget medium = Cards(menu).Single();
		Assert.Equal("CHAPTER1_MEDIUM_1", medium.nameLabel.text);
		Assert.Equal("8", medium.GetComponentInChildren<EnergyWidget>().GetComponentInChildren<TextMeshProUGUI>().text);

		menu.OnDifficultSelected("EASY");
		Engine.Frame();
		Assert.Equal(new[] { "CHAPTER1_EASY_1", "CHAPTER1_EASY_2" }, Cards(menu).Select(c => c.nameLabel.text));
		Image[] portraits = Cards(menu)[1].GetComponentInChildren<PortraitsWidget>().GetComponentsInChildren<Image>()
			.Where(i => i.name.EndsWith("(Clone)")).ToArray();
		Assert.Equal(new[] { Color.blue, Color.blue, Color.cyan }, portraits.Select(i => i.color));
	}
}
