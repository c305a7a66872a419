/*
 * Character stats; NONE is -1, so each stat's value matches its trailing comment, from HP at 0 to
 * PROGRESS at 13.
 */
namespace Zaltanix.Rings.RingsCharacter
{
	public enum STAT_TYPE
	{
		NONE = -1,
		HP, //0
		ATK, //1
		DEF,  //2
		INTE, //3
		AGI, //4
		MAG_DEF, //5
		CRIT,//6
		CRIT_DMG, //7
		BARRIER_HP, // 8
		INVULNERABLE, //9
		CONFUSSION, //10
		SLEEP, //11
		DEFERRED_DAMAGE, //12
		PROGRESS //13
	}
}
