/*
 * Runs the end-of-battle screen. Show disables fog, broadcasts EndBattleEvent, stops the battle
 * music and sets the result jingle and texts; a victory also lays out the prize icons. It then
 * shows the Doozy element, fills the character widgets and sets the title. The widgets start from
 * each character's pre-battle level and XP. After 2 s a coroutine walks each character toward the
 * player's current dynamic model one level per round, calling Refresh and waiting for the bar
 * animations. The quit button returns control to BattleManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Messaging;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.RingsCharacter;
using zaltanix.corebase;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.gachas;
using zaltanix.gacha;
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zenject;
using System.Linq;

namespace Zaltanix.Rings.UI
{
    public class EndBattleMenu : MonoBehaviour
    {
        [Inject(Id = "localplayer")] public IGameDynamicModel player;
        [Inject] private IAssetProvider assetProvider;
        [Inject] private GachaSpinSystem gachaSpinSystem;
        [Inject] private BattleManager battleManager;
        [Inject] private IMessageBus bus;

        [SerializeField] private GameObject quitButton;
        [SerializeField] private UIElement doozyElement;
        [SerializeField] private GameObject victoryText, defeatText;
        [SerializeField] private IconGachaView gachaViewPrefab;
        [SerializeField] private GameObject rewardsGrid;
        [SerializeField] private TextMeshProUGUI titelLabel, levelLabel;
        [SerializeField]
        private List<EndBattleCharacterWidget> characterWidgets = new List<EndBattleCharacterWidget>();

        public AudioSource musicBattle, jingleWin, jingleLose;

        /// <summary>
        /// Prizes are stored so that ConfigureVictory can read them after Show has set the result.
        /// </summary>
        private GachaPrizesModel[] prizes;

        /// <summary>
        /// The coroutine writes updated values back into prebattleCharsInfo, so the caller's
        /// dictionary is changed. A result matching none of the three branches sets no jingle or
        /// texts, but the rest of the screen is still built.
        /// </summary>
        public void Show(ConfigGameplay.BATTLE_RESULT victory, Dictionary<string, DynamicCharacterPreBattleInfo> prebattleCharsInfo, GachaPrizesModel[] prizes)
        {
            RenderSettings.fog = false;
            bus.Notify(new EndBattleEvent());

            this.prizes = prizes;

            musicBattle.Stop();

            if (victory == ConfigGameplay.BATTLE_RESULT.VICTORY)
            {
                ConfigureVictory();
            }
            else if (victory == ConfigGameplay.BATTLE_RESULT.DRAW)
            {
                ConfigureDraw();
            }
            else if (victory == ConfigGameplay.BATTLE_RESULT.DEFEAT)
            {
                ConfigureDefeat();
            }
            doozyElement.Show();
            ConfigureCharacters(prebattleCharsInfo);
            ConfigureTitle();

        }
        private void ConfigureVictory()
        {
            jingleWin.Play();
            quitButton.SetActive(true);
            victoryText.SetActive(true);
            defeatText.SetActive(false);

            // Prizes are only laid out on victory, and a null array skips the grid entirely.
            if (prizes != null)
            {
                ConfigureRewardsGrid(prizes.Length);

                for (int i = 0; i < prizes.Length; i++)
                {
                    CreateIconGachaView(prizes[i]);
                }
            }
        }

        private void ConfigureDraw()
        {
            // Draw and defeat both play the lose jingle; draw leaves the victory text visible.
            jingleLose.Play();
            quitButton.SetActive(true);
            victoryText.SetActive(true);
            defeatText.SetActive(false);
        }

        private void ConfigureDefeat()
        {
            jingleLose.Play();
            quitButton.SetActive(true);
            victoryText.SetActive(false);
            defeatText.SetActive(true);
        }
        private void ConfigureCharacters(Dictionary<string, DynamicCharacterPreBattleInfo> prebattleCharsInfo, bool initialCall = true)
        {
            int characterCount = 0;
            // Widget i pairs with the i-th dictionary entry in enumeration order, and the
            // coroutine relies on the same order through its Keys list. The dictionary must not
            // hold more entries than there are widgets, or the indexing throws.
            foreach(var char_info in prebattleCharsInfo.Values)
            {
                characterWidgets[characterCount].gameObject.SetActive(true);
                characterWidgets[characterCount].Initialize(char_info.xp, char_info.level, char_info.id, CalculateExpEarned(char_info));
                characterCount++;
            }
            for (int i = characterCount; i < characterWidgets.Count; i++)
            {
                characterWidgets[i].gameObject.SetActive(false);
            }
            // Starting the coroutine by name lets it be stopped by name later. Passing initialCall
            // false fills the widgets without starting the animation.
            if (initialCall)
                StartCoroutine("UpdateCharacterWidgets", prebattleCharsInfo);
        }

        /// <summary>
        /// Each round checks every character. If its tracked level is below the current level, the
        /// widget animates to a full bar, the tracked level goes up one and XP resets to 0.
        /// Otherwise, if its tracked XP is below the current XP, the widget animates to the final
        /// XP. The loop ends after a round with no changes. For example, level 2 XP 50 rising to
        /// level 4 XP 30 gives Refresh(3, max(2)), then Refresh(4, max(3)), then Refresh(4, 30),
        /// then an empty round.
        /// </summary>
        private IEnumerator UpdateCharacterWidgets(Dictionary<string, DynamicCharacterPreBattleInfo> prebattleCharsInfo)
        {
            yield return new WaitForSeconds(2f);
            bool updateFinished = false;
            float updateLevelTime = 1.4f;
            while (!updateFinished)
            {
                updateFinished = true;
                List<string> prebattleCharsKeys = new List<string>(prebattleCharsInfo.Keys);
                for (int i=0; i < prebattleCharsKeys.Count; i++)
                {
                    string key = prebattleCharsKeys[i];
                    DynamicCharacterPreBattleInfo info = prebattleCharsInfo[key];
                    if (info.level < player.GetCharacter(info.id).level)
                    {
                        // The target is the old level's full XP, so the bar fills to the end
                        // before the level changes.
                        characterWidgets[i].Refresh(info.level + 1, ConfigGameplay.GetMaxXPForLevel(info.level), updateLevelTime);
                        info.level += 1;
                        info.xp = 0;
                        // The updated info is written back into the dictionary so the next round
                        // compares against the new level and XP.
                        prebattleCharsInfo[key] = info;
                        updateFinished = false;

                    }
                    else if (info.xp < player.GetCharacter(info.id).xp)
                    {
                        characterWidgets[i].Refresh(player.GetCharacter(info.id).level, player.GetCharacter(info.id).xp, updateLevelTime);
                        info.xp = player.GetCharacter(info.id).xp;
                        prebattleCharsInfo[key] = info;
                        updateFinished = false;

                    }
                }
                
                // The wait is one second longer than the longest bar animation (1.4 s), so each
                // round finishes before the next Refresh stops it.
                yield return new WaitForSeconds(updateLevelTime+1);
                yield return new WaitForEndOfFrame();
            }
        }

        private void CreateIconGachaView(GachaPrizesModel model)
        {
            IconGachaView newIcon = Tools.Instantiate<IconGachaView>(gachaViewPrefab.gameObject);
            if (newIcon)
            {
                newIcon.Setup(assetProvider, model);
                // Passing false makes the icon take the grid's local layout instead of keeping its
                // world position.
                newIcon.transform.SetParent(rewardsGrid.transform, false);
            }
        }

        public void OnQuitButtonClick()
        {
            battleManager.GoBackScene();
        }

        /// <summary>
        /// Calculates the left margin of the rewards grid, so it is centered according to the grid width
        /// </summary>
        /// <param name="rewards">Amount of rewards will be shown in the grid</param>
        private void ConfigureRewardsGrid(int rewards)
        {
            GridLayoutGroup layoutGroup = rewardsGrid.GetComponent<GridLayoutGroup>();
            float parentWidth = GetComponent<RectTransform>().rect.width;
            float rewardSize = layoutGroup.cellSize.x;
            // For example, a 800-wide panel with 100-wide cells and 3 rewards gives (800 - 300) /
            // 2 = 250. Ten rewards would go negative and are clamped to 0. Grid spacing is not
            // counted.
            float gridMargin = (parentWidth - rewardSize * rewards) / 2;

            gridMargin = gridMargin < 0 ? 0 : gridMargin;
            layoutGroup.padding.left = (int)gridMargin;
        }

        private void ConfigureTitle()
        {
            string title = string.Empty;
            string level = string.Empty;
            if(battleManager.GetBattleConfig().battleType == BattleType.CAMPAING)
            {
                // Temple levels take their title from the chapter name in the battle config.
                if (battleManager.GetBattleConfig().levelName.Contains("TEMPLE"))
                {
                    title = LanguageWrapper.Get("CH_" + battleManager.GetBattleConfig().chapterName + "_NAME", LanguageSheetType.CHAPTERS);
                }
                else
                {
                    // Other level names are split on '_': the first part builds the chapter key
                    // and the last part is shown as the level. For "A_B_7" the key is CH_A_NAME
                    // and the level is 7. A name with no '_' uses the whole name for both.
                    string[] splitString = battleManager.GetBattleConfig().levelName.Split('_');
                    if (splitString.Length > 0)
                    {
                        title = LanguageWrapper.Get("CH_" + splitString[0] + "_NAME", LanguageSheetType.CHAPTERS) + " - ";
                        level = LanguageWrapper.Get("BA_ENDBATTLE_LEVEL_TEXT", LanguageSheetType.BATTLE) + " " + splitString[splitString.Length - 1];
                    }
                }
            }
            else
            {
                // Every battle type other than campaign shows the arena title and an empty level
                // label.
                title = LanguageWrapper.Get("BA_ARENA_TEXT", LanguageSheetType.BATTLE);
            }
            titelLabel.text = title;
            levelLabel.text = level;
        }

        /// <summary>
        /// After a level-up, the result is the rest of the starting level, plus every full level in
        /// between, plus the final XP. Otherwise it is the XP difference. With max(2)=100 and
        /// max(3)=150, going from level 2 XP 50 to level 4 XP 30 gives 50 + 150 + 30 = 230; going
        /// from level 2 XP 50 to level 2 XP 80 gives 30.
        /// </summary>
        private int CalculateExpEarned(DynamicCharacterPreBattleInfo charInfo)
        {
            int exp = 0;
            RingsCharacterDynamicModel finalModel = (RingsCharacterDynamicModel)player.GetCharacter(charInfo.id);
            if (charInfo.level < finalModel.level)
            {
                exp += ConfigGameplay.GetMaxXPForLevel(charInfo.level) - charInfo.xp;
            }
            for (int i = charInfo.level + 1; i < finalModel.level; i++)
            {
                exp += ConfigGameplay.GetMaxXPForLevel(i);
            }
            if (exp > 0)
            {
                exp += finalModel.xp;
            }
            else
            {
                exp += finalModel.xp - charInfo.xp;
            }
            return exp;
        }
    }

}
