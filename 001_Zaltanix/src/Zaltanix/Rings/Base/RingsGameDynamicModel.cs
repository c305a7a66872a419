using zaltanix.buildings;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Rings.Items;
using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.Base
{
	/// <summary>
	/// The player's game data, with the Rings characters and items.
	/// </summary>
	public class RingsGameDynamicModel : GameDynamicModel<
		PlayerDynamicModel,
		RingsCharacterDynamicModel,
		RingsItemDynamicModel,
		BuildingDynamicModel,
		InventoryDynamicModel,
		ProgressDynamicModel>
	{
	}
}
