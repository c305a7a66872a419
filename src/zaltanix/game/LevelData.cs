/*
 * A model with a settable Id and one public text field.
 */
using Zaltanix.Frameworks.MVC;

namespace zaltanix.game {
	public class LevelData : IModel {
		public string Id {get;set;}
		public string text;
	}
}
