/*
 * Checks what the warehouses hold once the Game scene has booted, and the console output of a
 * warehouse sample scene. The first test runs the full game start. The second only resets the
 * engine, creates the project context and scene builders, and loads the sample scene with the
 * console redirected to a writer.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.taskmanager;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Rings.RingsCharacter;
using Zenject;

public class GameSceneTests
{
	[Fact]
	public void AfterStartTheWarehousesHoldTheLoginsObjects()
	{
		Game.Start();
		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Game", 3f));
		Engine.RunFor(0.5f);
		DiContainer scene = UnityEngine.Object.FindObjectOfType<SceneContext>().Container;

		Assert.True(UnityEngine.Object.FindObjectOfType<TaskManager>().bootCompleted);
		Assert.Equal("gold_mine", scene.Resolve<IWarehouse<Building>>().Find("GOLD").TemplateId);
		RingsCharacterModel valkyrie = scene.Resolve<IWarehouse<RingsCharacterModel>>().Find("VALKYRIA_N");
		Assert.Equal(ELEMENT_TYPE.NATURE, valkyrie.ElementType);
		Assert.NotNull(scene.Resolve<IWarehouse<RingsCharacterModel>>().Find("MAIN_PLAYER"));
		Assert.Equal(5, scene.Resolve<IWarehouse<Item>>().Find("i1").Quantity);
		// The item warehouse's i1 and the CRAFTING inventory's IRON entry must be the same object.
		Assert.Same(scene.Resolve<IWarehouse<Item>>().Find("i1"), scene.Resolve<IWarehouse<Inventory>>().Find("CRAFTING").GetitemByTemplate("IRON"));
	}

	[Fact]
	public void TheWarehouseSampleFindsTheChildBuildingWarehouse()
	{
		Engine.Reset();
		Game.CreateProjectContext();
		SceneBuilders.Register();
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		// The finally puts the original console back even if loading throws, so later output is
		// not captured by this writer.
		try
		{
			SceneManager.LoadScene("TestWarehouses");
			Engine.RunFor(0.2f);
		}
		finally
		{
			Console.SetOut(console);
		}
		Assert.Contains("Warehouse found:Zaltanix.Tests.Warehouses.ChildBuildingWarehouse", output.ToString());
	}
}
