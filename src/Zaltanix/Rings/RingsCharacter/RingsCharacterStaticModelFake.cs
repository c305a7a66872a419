using System;
using System.Collections.Generic;

namespace Zaltanix.Rings.RingsCharacter
{
	/// <summary>
	/// A template made up in the game for a character the static data lacks: the template id
	/// names it and its view, with the element and skills given.
	/// </summary>
	public class RingsCharacterStaticModelFake : RingsCharacterStaticModel
	{
		public RingsCharacterStaticModelFake(string templateId, string element, List<string> skills)
		{
			id = templateId;
			name = templateId;
			view = templateId;
			Element = (ELEMENT_TYPE)Enum.Parse(typeof(ELEMENT_TYPE), element);
			Skills = skills.ToArray();
		}
	}
}
