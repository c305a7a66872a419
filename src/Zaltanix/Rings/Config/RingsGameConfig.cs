using UnityEngine;

namespace Zaltanix.Rings.Config
{
	/// <summary>
	/// The battle's settings: its speed, the skill close-up camera, and the debug switches for
	/// fixed damage and buffs that always land (debug builds only).
	/// </summary>
	[CreateAssetMenu(fileName = "RingsGameConfig", menuName = "Zaltanix/Rings game config")]
	public class RingsGameConfig : ScriptableObject
	{
		/// <summary>
		/// The time scale of the battle; the speed button steps it up to MaxGameSpeed.
		/// </summary>
		public float GameSpeed = 1;
		public float MaxGameSpeed = 3;
		public bool ChangeCameraForSKills = true;
		/// <summary>
		/// The chance, in percent, that a skill is shown with the close-up camera.
		/// </summary>
		public int ChangePercentage = 50;
		public bool SetFixedDamage;
		public float FixedDamageValue;
		public bool BuffAlwaysSucceed;
	}
}
