using zaltanix.core.model.character;

namespace Zaltanix.Rings.RingsCharacter
{
	/// <summary>
	/// A character's template: looks, class, element, skills, and what evolving it costs.
	/// </summary>
	public class RingsCharacterStaticModel : CharacterStaticModel
	{
		public string name;
		public string view;
		public int max_level;
		public ELEMENT_TYPE Element;
		public ROL_TYPE ROL;
		public CLASS_TYPE CLASS;
		public string[] Skills = new string[0];
		public string[] EvolutionResources = new string[0];
		public int[] EvolutionAmount = new int[0];
		public string[] EvolutionItems = new string[0];
		public int[] EvolutionQuantity = new int[0];
		public int FragmentsToInvoke;
		/// <summary>
		/// The items the character's equipment slots take, and the level each slot allows.
		/// </summary>
		public string[] SlotItems = new string[0];
		public int[] SlotLevels = new int[0];
	}
}
