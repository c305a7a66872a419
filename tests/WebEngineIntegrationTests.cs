/*
 * Runs each listed integration scene through IntegrationTests.Run as its own theory case. Each
 * scene passes or fails separately and must end in Success.
 */
using System;
using Host;
using UnityTest;
using Xunit;

/// <summary>The first commit's integration tests of the server calls, each in its scene against the server stand-in.</summary>
public class WebEngineIntegrationTests
{
	[Theory]
	[InlineData(typeof(TestRegisterCall))]
	[InlineData(typeof(TestRegisterAndSubscribeResources))]
	[InlineData(typeof(TestUpdateNickCall))]
	[InlineData(typeof(TestUpdateTokenCall))]
	[InlineData(typeof(TestEchoCall))]
	[InlineData(typeof(TestMaxTries))]
	[InlineData(typeof(TestGeoIp))]
	[InlineData(typeof(TestInAppCall))]
	[InlineData(typeof(TestInGameCall))]
	[InlineData(typeof(TestFillWarehouseCall))]
	[InlineData(typeof(TestGameDataUpdateOnlyChanged))]
	[InlineData(typeof(TestProgressCall))]
	[InlineData(typeof(TestSpinCall))]
	[InlineData(typeof(TestDeserializerJson))]
	[InlineData(typeof(TestSerializeJson))]
	[InlineData(typeof(TestDeserializeJson))]
	[InlineData(typeof(TestPopulateJson))]
	[InlineData(typeof(TestBuyResourceWithPremium))]
	[InlineData(typeof(TestMerchant))]
	[InlineData(typeof(TestArenaRefresh))]
	[InlineData(typeof(SkillImproveTest))]
	[InlineData(typeof(TestCallBattle))]
	public void PassesInItsScene(Type test)
	{
		Assert.Equal(TestResultState.Success, IntegrationTests.Run(test));
	}
}
