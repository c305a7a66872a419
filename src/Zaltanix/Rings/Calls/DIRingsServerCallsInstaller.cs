/*
 * Registers with the Zenject container the battle, arena, character, building, merchant and skill
 * types used for server calls, plus the local player model.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls.user;
using Zaltanix.Rings.Base;
using UnityEngine;
using Zenject;

using zaltanix.coreserver;
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Rings.UI;

using Zaltanix.Rings.Calls.Battle;
using Zaltanix.Rings.Calls.Arena;
using Zaltanix.Rings.Calls.Building;
using Zaltanix.Rings.Calls.Merchant;
using Zaltanix.Rings.Characters;
using Zaltanix.Rings.Gameplay.Skill;

namespace Zaltanix.Rings.Calls{
    /// <summary>
    /// Installer of the game server calls.
    /// Installer Bindings: set up all the class bindings
    /// </summary>
    public class DIRingsServerCallsInstaller : MonoInstaller<DIRingsServerCallsInstaller>
    {
        public override void InstallBindings()
        {
            // AsSingle shares one instance among everything that injects it; bindings with no
            // scope, such as CharacterSystem and the building calls below, give a new instance on
            // each resolve.
            Container.Bind<BattleCallsSystem>().AsSingle();
            Container.Bind<ArenaSystem>().AsSingle();
            Container.Bind<CharacterSystem>();
            Container.Bind<CallRingsCreateBuilding>();
            Container.Bind<CallRingsMoveBuilding>();
            // NonLazy creates each factory when the container starts instead of on first request;
            // the building factories below are left lazy.
            Container.BindFactory<CallBattleStart,CallBattleStart.Factory>().NonLazy();
            Container.BindFactory<CallBattleEnd,CallBattleEnd.Factory>().NonLazy();
            Container.Bind<CallBattleStart>();
            Container.Bind<CallBattleEnd>();

            Container.BindFactory<CallArenaSetDefense, CallArenaSetDefense.Factory>().NonLazy();
            Container.BindFactory<CallArenaRefreshRivals, CallArenaRefreshRivals.Factory>().NonLazy();
            Container.BindFactory<CallArenaPrepareBattle, CallArenaPrepareBattle.Factory>().NonLazy();
            Container.BindFactory<CallArenaStartBattle, CallArenaStartBattle.Factory>().NonLazy();
            Container.BindFactory<CallArenaEndBattle, CallArenaEndBattle.Factory>().NonLazy();

            Container.BindFactory<CallUserAllCharacters, CallUserAllCharacters.Factory>().NonLazy();
            Container.BindFactory<CallRingsCreateBuilding,CallRingsCreateBuilding.Factory>();
            Container.BindFactory<CallRingsMoveBuilding,CallRingsMoveBuilding.Factory>();
            
            // RingsUserModel is offered both under the "localplayer" id and without an id; the
            // UserModel bindings that follow forward through FromResolve to a RingsUserModel
            // binding instead of building a separate model, so code that asks for UserModel gets a
            // RingsUserModel.
            Container.Bind<RingsUserModel>().WithId("localplayer").AsSingle();
            Container.Bind<RingsUserModel>().AsSingle();
            Container.Bind<UserModel>().WithId("localplayer").To<RingsUserModel>().FromResolve();
            Container.Bind<UserModel>().To<RingsUserModel>().FromResolve();

            Container.BindFactory<CallRingsMerchantBuy, CallRingsMerchantBuy.Factory>().NonLazy();
            Container.BindFactory<CallRingsMerchantRefresh, CallRingsMerchantRefresh.Factory>().NonLazy();
            Container.BindFactory<CallRingsMerchantUpdate, CallRingsMerchantUpdate.Factory>().NonLazy();

            // The skill call and the skill system have no scope either.
            Container.Bind<SkillImproveCall>();
            Container.Bind<global::Rings.System.SkillSystem.SkillSystem>();
        }
    }
}
