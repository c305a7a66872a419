using System.Collections.Generic;
using Zaltanix.Rings.Gameplay.Buff;
using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.Config.ConfigGame
{
	/// <summary>
	/// An AI condition on buffs: having (or not) any buff, any debuff, or the listed ones.
	/// </summary>
	[System.Serializable]
	public class BuffValue
	{
		public TYPE_CONDITIONAL oper;
		public TYPE_BUFF_SELECTION selectionBuffs;
		public List<EffectType> buffs = new List<EffectType>();
	}
}
