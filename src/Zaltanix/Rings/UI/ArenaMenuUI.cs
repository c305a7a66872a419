/*
 * Drives the arena screen: it fills a title and stats header, a fixed pool of entry rows with
 * either arena rivals or the global ranking, and a countdown for refreshing rivals. Initialize
 * fills the header and subscribes the ticket counter. InitializeAfterEnable runs from the
 * in-animation hook that the base class registers, and it either sends the player to
 * SetDefenseMenu when no defense is ready or shows the rivals. Picking a rival checks tickets,
 * asks ArenaSystem to prepare the battle and opens the battle menu from that callback.
 * FreeResources undoes the ticket subscription, the countdown widget and the row handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using DG.Tweening;
using Zaltanix.Rings.Calls.Arena;
using System;
using System.Collections.Generic;
using zaltanix;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.Ranking;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Rings.RingsCharacter;
namespace Zaltanix.Rings.UI
{
    public class ArenaMenuUI : BaseMenuUI {
        [Inject] private IAssetProvider assetProvider;

        [Inject] private IGameStaticModel _gameStaticModel;
        

        /// <summary>
        /// Reads and writes the injected userController field; the separately injected
        /// _userController is not involved.
        /// </summary>
        public UserController UserController
        {
            get
            {
                return userController;
            }

            set
            {
                userController = value;
            }
        }
         
        /// <summary>
        /// Number of rows filled by ShowRanking and ShowRivalsList; both index playerEntries up to
        /// this count, so the array needs at least this many elements.
        /// </summary>
        [UnityEngine.SerializeField] int MAX_RIVALS = 10;

        [Inject] private UserController _userController;
        [Inject(Id = "localplayer")] private IGameDynamicModel _gameDynamicModel;
        [Inject] ArenaSystem arenaSystem = null;
        [Inject] private IWarehouse<RingsCharacterModel> _characterWarehouse;

        [Inject] private RingsUserModel userModel;
        [Inject] private UserController userController;
        
        [SerializeField] BattleCharacterSelectionMenu battleMenu;
        

        [SerializeField] ArenaMenuTitleWidget titleWidget;
        [SerializeField] PlayerStatsWidget statsWidget;
        [SerializeField] ToggleGroup selectionButtons;
        [SerializeField] Toggle matchButton;
        [SerializeField] ScrollRect scroll;
        [SerializeField] PlayerArenaEntry[] playerEntries;
        [SerializeField] ReloadRivalsWidget reloadWidget;

        RingsGameDynamicModel ringsDynamicModel;

        /// <summary>
        /// Handle returned by SubscribeLocal; non-null means a ticket listener is active.
        /// </summary>
        IDisposable ticketsSubscription;

        /// <summary>
        /// Set by the first rival pick and cleared only in Initialize, so later picks are ignored
        /// until the menu is initialized again, including after a pick that stopped on zero
        /// tickets.
        /// </summary>
        bool clickBlocked = false;

        public override void Initialize()
        {
            base.Initialize();

            clickBlocked = false;
            // The injected dynamic model is cast to the Rings type; any other implementation
            // throws InvalidCastException here.
            ringsDynamicModel = (RingsGameDynamicModel)_gameDynamicModel;
        
            RingsCharacterDynamicModel characterDynamicModel = (RingsCharacterDynamicModel)_gameDynamicModel.GetMainCharacter(); 
            // The level is shown one-based: a stored level of 0 displays as 1.
            titleWidget.Init(assetProvider ,userModel.avatar_character, UserController.GetUINick(), characterDynamicModel.level + 1);

            statsWidget.Init(ringsDynamicModel.global_ranking.position, UserController.GetElo(), UserController.GetResourceAmount(ReflectionHelpers.Description(RESOURCE_TYPE.ARENA_TICKETS)));
            // Subscribe only once per subscription held, so repeated Initialize calls do not stack
            // ticket listeners. FreeResources unsubscribes it and clears it.
            if (ticketsSubscription == null)
            {   
                ticketsSubscription = userController.SubscribeLocal(ReflectionHelpers.Description(RESOURCE_TYPE.ARENA_TICKETS),
                (int x) => {
                    statsWidget.SetTickets(x);
                });
            }
        }

        /// <summary>
        /// Runs when the UI element's in-animation starts, through the listener that base
        /// Initialize registers.
        /// </summary>
        protected override void InitializeAfterEnable()
        {
            base.InitializeAfterEnable();

            // Without a ready defense the rivals are not shown; GoNextMenu frees and hides this
            // menu and opens the defense menu instead.
            if (!arenaSystem.IsDefenseReady())
            {
                OpenSetDefenseMenu(true);
            }
            else 
            {
                ActivateCountDown();
                ShowRivalsList(ringsDynamicModel.arena.rivals, false);
                matchButton.isOn = true;
            }
        }

        /// <summary>
        /// Does nothing when active is false; only the turn-on case reloads the countdown and the
        /// rivals.
        /// </summary>
        public void ShowRivals(bool active)
        {
            if (active)
            {
                ActivateCountDown();
                ShowRivalsList(ringsDynamicModel.arena.rivals, false);
            }
            
        }

        private void ActivateCountDown()
        {
            reloadWidget.gameObject.SetActive(true);
            // Stopping first keeps a previous countdown from running on when Init restarts it from
            // the last refresh time and the refresh period.
            reloadWidget.GetComponent<CountDown>().Stop();
            reloadWidget.Init(ringsDynamicModel.arena.last_refresh_time, ringsDynamicModel.arena.RefreshTime);
        }

        public void ShowRanking(bool active)
        {
            if (active)
            {
                // The refresh countdown is hidden because it belongs to the rivals view, and
                // ClearGrid detaches OpenBattleMenu, so ranking rows cannot start battles.
                reloadWidget.gameObject.SetActive(false);
                ClearGrid();
                int limit = 0;
                
                // Example: 3 ranked users with MAX_RIVALS 10 give limit 3; rows 0 to 2 show
                // positions 1 to 3, and rows 3 to 9 are disposed and hidden.
                limit = Math.Min(ringsDynamicModel.global_ranking.ranking.Count, MAX_RIVALS);
                
                for (int i = 0; i < MAX_RIVALS; i++)
                {
                    PlayerArenaEntry entry =  playerEntries[i];
                    if (i < limit)
                    {
                        RingsRankingUserModel rival = ringsDynamicModel.global_ranking.ranking[i];
                        entry.Init(assetProvider, _gameStaticModel, rival.arena_defense);
                        entry.SetRankingPosition(i + 1);
                        entry.gameObject.SetActive(true);
                        entry.DisableAsButton();
                    }
                    else
                    {
                        entry.Dispose();
                        entry.gameObject.SetActive(false);
                    }
                    
                }

                // A zero-duration DOTween move resets the scroll content, with x from the
                // content's current world x plus 275 and y fixed at -1800.
                scroll.content.DOAnchorPos(new Vector2((scroll.content.position.x )+275, -1800), 0F);
            }
        }

        public void ShowRivalsList(List<ArenaRival> rivals, bool watchDefeated)
        {
            int limit = 0;            
            limit = Math.Min(rivals.Count, MAX_RIVALS);
            
            for (int i = 0; i < MAX_RIVALS; i++)
            {
                PlayerArenaEntry entry =  playerEntries[i];
                if (i < limit)
                {
                    ArenaRival rival = rivals[i];
                    // Each call adds one OpenBattleMenu handler to every filled row; each
                    // ClearGrid call removes one, which is why OnFinishRefresh clears the grid
                    // before rebuilding.
                    entry.OnSelectedEvent += OpenBattleMenu;
                    entry.Init(assetProvider, _gameStaticModel, rival);
                    entry.gameObject.SetActive(true);
                }
                else
                {
                    entry.Dispose();
                    entry.gameObject.SetActive(false);
                }
            }

            scroll.content.DOAnchorPos(new Vector2((scroll.content.position.x )+275, -1800), 0F);
        }
        struct RivalInfo
        {
            List<ArenaRival> rankingRivals;
            int score;
        }

        public void LoadNewRivals()
        {
            // RefreshRivals reports an error code to OnFinishRefresh when it is done.
            arenaSystem.RefreshRivals(OnFinishRefresh);
        }

        void OnFinishRefresh( int ErrorCode)
        {
            // On success the whole menu is rebuilt: row handlers are removed, the header and stats
            // are read again and the rivals are shown again. Initialize does not resubscribe
            // tickets because the subscription is still held. Any other code leaves the screen as
            // it is.
            if( ErrorCode == ErrorCodes.None) {
                ClearGrid();
                Initialize();
                InitializeAfterEnable();
            }
            else  {
            }
        }
        
        public void OpenSetDefenseMenu(bool active)
        {
            if (active)
            {
                // The defense menu is not opened as a forced popup, so unless it reports itself as
                // a popup, this menu is freed and hidden first.
                GoNextMenu(MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.SetDefenseMenu));
            }
        }

        void OpenBattleMenu(ArenaRival rival)
        {
            if (clickBlocked)
            {
                return;
            }

            clickBlocked = true;
            int ticketsAmount = UserController.GetResourceAmount(ReflectionHelpers.Description(RESOURCE_TYPE.ARENA_TICKETS));
            // A count of 0 shows the insufficient-tickets popup and returns with clickBlocked
            // still set.
            if (ticketsAmount == 0)
            {
                string title = LanguageWrapper.Get("NOT_INSUFICIENT_TICKETS_TITLE", LanguageSheetType.NOTIFICATIONS);
                string message = LanguageWrapper.Get("NOT_INSUFICIENT_TICKETS_MSG", LanguageSheetType.NOTIFICATIONS);
                MenuProvider.EnablePopup(title,message, null /*Ok button closing action*/, null /*Action before show (null for current previous menu)*/);
                return;
            }
            // The battle menu opens only from OnPrepareBattle, which ArenaSystem calls with the
            // rival id and a game model.
            arenaSystem.PrepareBattle(rival.id, OnPrepareBattle);
        }
        void OnPrepareBattle(string rivalId, RingsGameDynamicModel gameModel)
        {
            battleMenu.Setup("ARENA", "Arena", rivalId, gameModel, false);
            GoNextMenu(battleMenu);
        }

        void ClearGrid()
        {
            foreach (PlayerArenaEntry entry in playerEntries)
            {
                // Covers the whole array, including rows that ShowRanking filled without a
                // handler; removing a handler that is not attached does nothing.
                entry.OnSelectedEvent -= OpenBattleMenu;
                entry.Dispose();
            }
        }

        public override void FreeResources()
        {
            base.FreeResources();

            // Cleared so that the next Initialize subscribes again.
            userController.UnSubscribeLocal(ticketsSubscription);
            ticketsSubscription = null;
            reloadWidget.Dispose();
            ClearGrid();
        }
    
        protected override void BlockingMenu()
        {
        }
    
        protected override void UnBlockingMenu()
        {
        }
    }
}
