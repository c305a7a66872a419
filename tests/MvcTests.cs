/*
 * Tests a pooled MVC sample scene. Load resets the engine, builds the project context, registers
 * the scene builders, loads TestMVC and runs one frame so the TestPooledController exists. DoTest,
 * or a tap on DoTest, fills the pools with views; FreeAllViews hides them, and a later run must
 * take the same view objects back from the pools.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Test.MVC;

public class MvcTests
{
	private static TestPooledController Load()
	{
		Engine.Reset();
		Game.CreateProjectContext();
		SceneBuilders.Register();
		SceneManager.LoadScene("TestMVC");
		Engine.Frame();
		return Object.FindObjectOfType<TestPooledController>();
	}

	/// <summary>
	/// Only active AnimalViews are returned, in hierarchy order, since no includeInactive flag is
	/// passed.
	/// </summary>
	private static string[] Words(Component pool) { return pool.GetComponentsInChildren<AnimalView>().Select(v => v.Text.text).ToArray(); }

	/// <summary>Every view the sample's pools made, shown or hidden, leaving out the prefabs.</summary>
	private static IUpdatableView[] Made(TestPooledController test)
	{
		// Includes inactive views, and keeps only names ending in "(Clone)", the suffix Unity
		// gives instantiated copies, so the prefabs are left out.
		return new Component[] { test.AnimalsController, test.LaserController, test.Controller }
			.SelectMany(c => c.GetComponentsInChildren<IUpdatableView>(true))
			.Where(v => v.GameObject.name.EndsWith("(Clone)")).ToArray();
	}

	[Fact]
	public void TheSampleShowsEachAnimalWithItsWordAndALaserInItsRow()
	{
		TestPooledController test = Load();
		Assert.True(Commands.Tap("DoTest"));

		// The animals controller's own three views show "~~".
		Assert.Equal(new[] { "~~", "~~", "~~" }, Words(test.AnimalsController));
		Assert.Equal(new[] { "Miau!", "Miau!" }, Words(test.Controller.FindPool("Cat")));
		Assert.All(test.Controller.FindPool("Cat").GetComponentsInChildren<CatView>(), v => Assert.Equal("Purr", v.ExtraText.text));
		Assert.Equal(new[] { "Guau!", "Guau!" }, Words(test.Controller.FindPool("Dog")));
		Assert.Equal(new[] { "Ihn!" }, Words(test.Controller.FindPool("Monkey")));
		Assert.Equal(8, test.LaserController.GetComponentsInChildren<LaserView>().Length);
		AnimalView monkey = test.Controller.FindPool("Monkey").GetComponentInChildren<AnimalView>();
		// The monkey sits at (0, -2, 0), and its laser takes the same position and must be active.
		Assert.Equal(new Vector3(0, -2, 0), monkey.transform.position);
		Assert.Equal(monkey.transform.position, monkey.LaserView.transform.position);
		Assert.True(monkey.LaserView.gameObject.activeInHierarchy);
		Assert.Contains("AnimalView(Clone)", Commands.Show());
	}

	[Fact]
	public void FreedViewsAreHiddenAndTheSameOnesComeBackWithoutNewClones()
	{
		TestPooledController test = Load();
		test.DoTest();
		IUpdatableView[] first = Made(test);
		// 3 animal views, 2 cats, 2 dogs, 1 monkey and 8 lasers give 16 views.
		Assert.Equal(3 + 2 + 2 + 1 + 8, first.Length);

		test.FreeAllViews();
		// Freeing hides every view rather than destroying it.
		Assert.All(first, v => Assert.False(v.GameObject.activeSelf));

		test.DoTest();
		test.DoTest();
		IUpdatableView[] again = Made(test);
		// Sorting by instance ID and comparing requires the very same 16 objects after two more
		// runs, so no new clone was made.
		Assert.Equal(first.OrderBy(v => v.GameObject.GetInstanceID()), again.OrderBy(v => v.GameObject.GetInstanceID()));
		Assert.All(again, v => Assert.True(v.GameObject.activeSelf));
	}
}
