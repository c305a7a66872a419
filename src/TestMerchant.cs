/*
 * Integration test that chains server calls for a merchant: register an editor device, buy an
 * item, refresh the shop, then update merchants. Each step starts only from the success callback
 * of the step before it. Any error callback or failed check ends the run with
 * IntegrationTest.Fail. The steps share the dynamic model and user model resolved in Start,
 * reading a resource value before a call and comparing it after the call returns.
 */
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Calls.Merchant;
using UnityEngine;
using Zenject;

[IntegrationTest.DynamicTest("TestWebEngineRings")]
[IntegrationTest.Timeout(30)]
public class TestMerchant : MonoBehaviour
{
    private CallFactory _callFactory;
    private DiContainer Container;

    private RingsGameDynamicModel _dynamicModel;
    private RingsUserModel _player;
    
    private void Start()
    {
        var contexto = FindObjectOfType<SceneContext>();
        Container = contexto.Container;
        _callFactory = Container.Resolve<CallFactory>();
        // Both models are resolved by the "localplayer" id and cast to their Rings subtypes; a
        // cast throws if the binding holds another type.
        _dynamicModel = (RingsGameDynamicModel)Container.Resolve<IGameDynamicModel>("localplayer");
        _player = (RingsUserModel)Container.Resolve<zaltanix.corebase.user.UserModel>("localplayer");

        var callUserRegister = _callFactory.Create<CallUserRegister>();
        callUserRegister.device = "EDITOR TEST DEVICE";
        callUserRegister.Call(
            result =>
            {
                // Registration must have filled the dynamic model's shop list, since every later
                // step addresses TEST_MERCHANT by key.
                if(!_dynamicModel.merchant_shops.ContainsKey("TEST_MERCHANT"))
                    IntegrationTest.Fail();
                else
                    DoBuy();
            }, 
            result => IntegrationTest.Fail()
            );
    }

    private void DoBuy()
    {
        var call = _callFactory.Create<CallRingsMerchantBuy>();
        call.MerchantId = "TEST_MERCHANT";
        call.ItemId = "GOLD";
        // Gold is read before the call so the callback can compare against it: starting at 100,
        // the purchase must leave exactly 90.
        var originalGold = _player.resources["gold"].Value;
        call.Call(
            result =>
            {
                if (originalGold - 10 != _player.resources["gold"].Value)
                    IntegrationTest.Fail();
                // Looks at the second entry, index 1, of the shop's purchased list for the bought
                // item id.
                if (_dynamicModel.merchant_shops["TEST_MERCHANT"].purchased_items[1] == "GOLD")
                    DoRefresh();
                else
                    IntegrationTest.Fail();
            },
            result => IntegrationTest.Fail()
            );
    }

    private void DoRefresh()
    {
        var call = _callFactory.Create<CallRingsMerchantRefresh>();
        call.MerchantId = "TEST_MERCHANT";
        // The refresh must cost exactly one gem and leave exactly one entry in purchased_items
        // before the update step runs.
        var originalGems = _player.resources["gems"].Value;
        call.Call(
            result =>
            {
                if(originalGems-1 == _player.resources["gems"].Value && _dynamicModel.merchant_shops["TEST_MERCHANT"].purchased_items.Count == 1)
                    DoUpdate();
                else
                    IntegrationTest.Fail();
            },
            result => IntegrationTest.Fail()
            );
    }

    private void DoUpdate()
    {
        // Last step: its success alone passes the test, with no model state checked.
        var call = _callFactory.Create<CallRingsMerchantUpdate>();
        call.Call(
            result => IntegrationTest.Pass(),
            result => IntegrationTest.Fail()
            );
    }
}
