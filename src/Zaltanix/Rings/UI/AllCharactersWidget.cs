/*
 * Rebuilds the hero list on each refresh from the menu's models. It takes the player's characters
 * without the main character, then the game's listed templates the player owns none of, sorts each
 * group by rarity, drops the elements that are filtered out, and hands the rest to the scrolling
 * list in lines. Initialize sets the data and builds the list, and UpdateData changes the sort and
 * filters and builds it again. A click opens the character's own menu.
 */
using System.Collections.Generic;
using System.Linq;
using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// The hero list: the player's characters (not the player's own), then those still to summon, of
	/// the shown elements, each by rarity (rarest first when reversed), in lines of the character list.
	/// </summary>
	public class AllCharactersWidget : BaseWidget
	{
		/// <summary>
		/// The line size passed to ChunkBy.
		/// </summary>
		private const int CHARACTERS_PER_LINE = 6;

		private AllCharactersWidgetData data { get { return (AllCharactersWidgetData)baseData; } }

		public InfiniteCharacterListMenu characterList;

		public override void Initialize(BaseWidgetData _data)
		{
			base.Initialize(_data);
			Refresh();
		}

		public void UpdateData(bool _reverseSort, bool[] _activeFilters)
		{
			data.reverseSort = _reverseSort;
			data.activeFilters = _activeFilters;
			Refresh();
		}

		public override void Refresh()
		{
			CharactersMenuUI menu = data.menu;
			List<CharRarityElement> owned = menu._characterWarehouse
				.Where(c => c.Data != menu._iGameDynamicModel.GetMainCharacter())
				.Select(c => new CharRarityElement { charModel = c, staticModel = c.staticModel }).ToList();
			// A template is to summon when no owned character has its id; it has no character
			// model, so Rarity uses the template's rarity.
			List<CharRarityElement> toSummon = menu.ringsModel.Characters
				.Where(id => !owned.Any(e => e.staticModel.id == id))
				.Select(id => new CharRarityElement { staticModel = (RingsCharacterStaticModel)menu.ringsModel.GetCharacter(id) }).ToList();

			// Owned characters always come before those to summon, whatever the sort; filtering
			// after sorting keeps that order. E.g. owned rarities 5 and 3 with one to summon of 4,
			// reversed: 5, 3, 4.
			List<CharRarityElement> shown = Sorted(owned).Concat(Sorted(toSummon)).Where(IsShown).ToList();

			characterList.SetData(menu._assetProvider, menu._inventoryWarehouse, shown.ChunkBy(CHARACTERS_PER_LINE), OnCharacterClick);
			characterList.Initialize();
		}

		private IEnumerable<CharRarityElement> Sorted(List<CharRarityElement> _elements)
		{
			// OrderBy and OrderByDescending are stable, so characters of equal rarity keep their
			// source order.
			return data.reverseSort ? _elements.OrderByDescending(Rarity) : _elements.OrderBy(Rarity);
		}

		/// <summary>An owned character's rarity counts its evolutions.</summary>
		private static int Rarity(CharRarityElement _element)
		{
			// E.g. a template of rarity 3 evolved twice sorts as 5, and an unowned one of rarity 3
			// sorts as 3.
			return _element.charModel != null ? _element.charModel.rarity : _element.staticModel.rarity;
		}

		private bool IsShown(CharRarityElement _element)
		{
			// The element's enum value indexes the filters, and a value outside the array is
			// shown. E.g. with 4 filters, element 5 is shown, and element 2 is shown only if
			// filter 2 is on.
			int element = (int)_element.staticModel.Element;
			return element < 0 || element >= data.activeFilters.Length || data.activeFilters[element];
		}

		private void OnCharacterClick(string _id)
		{
			// The character id is set before the next menu is opened.
			data.menu.onCharMenuUI.SetCharacterId(_id);
			data.menu.GoNextMenu(data.menu.onCharMenuUI);
		}

		public override void FreeResources()
		{
			base.FreeResources();
			characterList.FreeResources();
		}

		protected override void BlockingWidget()
		{
		}

		protected override void UnBlockingWidget()
		{
		}
	}
}
