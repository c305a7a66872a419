namespace Zaltanix.Rings.Battle
{
	/// <summary>
	/// The battle levels registered under one area id, in groups.
	/// </summary>
	public class LevelAreaStaticModel
	{
		public string id;
		public LevelGroupStaticModel[] groups;
	}
}
