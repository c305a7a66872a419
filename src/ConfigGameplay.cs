/// <summary>
/// All gameplays key litelal configurations for LORDS
/// </summary>
using System;
using UnityEngine;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.Config;
using Zaltanix.RPG.Stats;
using Zaltanix.Rings.RPG;
using Zenject;

public static class ConfigGameplay
{
    /// <summary>
    /// Reference value in the defence formula of CalculateFinalDamage. A defence of 0 gives a rate
    /// of 1, and a defence of about 333 (1000 / 3) halves the damage.
    /// </summary>
    private static float MAX_STAT_FOR_DAMAGE_FORMULA = 1000;		//The formulla need a max value (as a reference) to be able to do the comparison. The value is the maximum damage we can take
    private static float DEFENSE_MULTIPLICATOR_FACTOR = 3;			//A factor to increase a little the impact of the defence when the formula is executed. DEFENSE / (MAX_DAMAGE + DEF * FACTOR)
    /// <summary>
    /// Used in two places. It multiplies the attacker's hit power when its element beats the
    /// target, and the target's defence when the target's element beats the attack.
    /// </summary>
    private static float STRONG_ELEMENT_RATE = 1.25f;				//If a character has STRONG element with other character. The increse/decreses a porcentaje the ATK/DEF of the character
	public static float BASE_STAT_MODIFIER = 0.3f;					//The porcentage of base stat a character recover when new wave of stats is created from their base stats
	public static float NEW_WAVE_HP_RECOVERY = 0.2f;

    // Helpers
    public enum ELEMENT_COMPARISION { STRONGER, EQUAL, WEAKER, MAX }
	public enum BATTLE_RESULT { DRAW, VICTORY, DEFEAT }
	public enum CHARACTER_SEARCH_TYPE { MAX, MIN, RANDOM }
	public enum STATVALUETYPE { CURRENT,BASE }		//Resolution of this struct

	public struct HitPower
	{
		public float power;
		public bool critical;

		public HitPower (float power = 0, bool critical = false) {
			this.power = power;
			this.critical = critical;
		}
	}

	public struct FinalDamageCalculation
	{
		public float remainingLifeTotal;
		public float remainingLifePerc;

		public FinalDamageCalculation(float _remainingLifeTotal, float _remainingLifePerc) {
			remainingLifeTotal = _remainingLifeTotal;
			remainingLifePerc = _remainingLifePerc;
		}
	}

	/// <summary>
	/// Given combat information, and stats modifier, returns the hit power, the total hit that will afect the enemy
	/// </summary>
	public static HitPower CalculateHitPower(RingsBattleCharacterController attacker, RingsBattleCharacterController target, StatType statApplied, float statMultiplier, STATVALUETYPE baseStatValue)
	{
		// Every early return below hands back this value unchanged: power 0 and not critical.
		HitPower calculatedHit = new HitPower (); //The HIT TOTAL POWER, base stat plus multipliers

		if (attacker == null) {
			Debug.LogError ("#ConfigGameplay# You are trying to calculate hitPower from an attacker, but it doesn't exists");
			return calculatedHit;
		}

		if (target == null) {
			Debug.LogError ("#ConfigGameplay# You are trying to calculate hitPower to a target, but it doesn't exists");
			return calculatedHit;
		}

        //If the target has the status effect "INVULNERABLE" active, doesn't cause damage
        if (target.HasStat(RingsStatType.INVULNERABLE) && target.GetStatValue(RingsStatType.INVULNERABLE) != 0)
        {
            // This runs before the critical roll, so an invulnerable target never reports a
            // critical.
            return calculatedHit;
        }

		float hitPower;	//The base hit (the attack statistic)

        //CURRENT or BASE value
        if (baseStatValue == STATVALUETYPE.BASE)
        {
            hitPower = attacker.GetStatBaseValue(statApplied) * statMultiplier;
        }
        else // CURRENT
        {
            hitPower = attacker.GetStatValue(statApplied) * statMultiplier;
        }

        //Calculate if we are critical hit; in bases of the probability occurrence
        float cRandom = UnityEngine.Random.Range(0f, 100f);
        if(cRandom < attacker.GetStatValue(RingsStatType.CRIT))
        {
            // CRIT is a percent chance tested against a roll in [0, 100], and CRIT_DMG is a
            // percent bonus. Example: power 240 with CRIT_DMG 50 becomes 360, and a stronger
            // element then makes it 450.
            hitPower *= (100 + attacker.GetStatValue(RingsStatType.CRIT_DMG)) / 100;
            calculatedHit.critical = true;
        }

        // Only STRONGER changes the power. WEAKER and EQUAL leave it as it is.
        if (CompareElements(attacker.GetElementType(), target.GetElementType())  == ELEMENT_COMPARISION.STRONGER)
        {
			hitPower *= STRONG_ELEMENT_RATE;
		}

        calculatedHit.power = hitPower;

        return calculatedHit;
	}

	// Formula to calculate the final damage with defense and element comparision
	public static float CalculateFinalDamage(float hitPower, float skillIgnoreDefense, ELEMENT_TYPE element, RingsBattleCharacterController target)
	{
		if (target == null) {
			Debug.LogError ("#ConfigGameplay# You are trying to calculate damage to a target, but it doesn't exists");
			return 0;
		}

		float targetDefense = target.GetStatValue(RingsStatType.DEF);

        // En caso de que la habilidad ignore defensas
		skillIgnoreDefense = Mathf.Clamp (skillIgnoreDefense, 0, 100);
        // The clamp above keeps this factor between 0 and 1. Example: an ignore value of 20 turns
        // a defence of 100 into 80.
        targetDefense *= (100 - skillIgnoreDefense) / 100;

		// If the element is STRONGER than the enemy, reduce its defense
		if (CompareElements(target.GetElementType(), element) == ELEMENT_COMPARISION.STRONGER) {
			// The target's element is passed first, so this raises the defence when the target's
			// element beats the attack's element.
			targetDefense *= STRONG_ELEMENT_RATE;
		} 

		// FORMULA: IF MAX_DMG IS 1000
		// DAMAGE = POWER * (1000 / (1000 + DEF * FACTOR))
		float defenseRate = MAX_STAT_FOR_DAMAGE_FORMULA /(MAX_STAT_FOR_DAMAGE_FORMULA + (targetDefense * DEFENSE_MULTIPLICATOR_FACTOR));
		// Example: a defence of 80 gives 1000 / (1000 + 240) ≈ 0.806, so a 450 hit deals about
		// 363. For non-negative defence the rate stays in (0, 1].
		return hitPower * defenseRate;
	}

	public static bool AttackKillsEnemy(float hitPower, float skillIgnoreDefense, ELEMENT_TYPE element, RingsBattleCharacterController target) {
		float finalDamage = CalculateFinalDamage (hitPower, skillIgnoreDefense, element, target);

		// Strictly greater, so damage exactly equal to the remaining HP does not count as a kill.
		if (finalDamage > target.GetStatValue (StatType.HP))
			return true;

		return false;
	}

    /// <summary>
    /// Dada la suerte de un atacante y la resistencia de un objetivo, calcula la probabilidad de que una alteración de estado se aplique correctamente
    /// </summary>
    /// <param name="attacker">Personaje atacante</param>
    /// <param name="target">Personaje objetivo del ataque</param>
    /// <returns></returns>
    public static bool CanApplyDebuff(RingsBattleCharacterController attacker, RingsBattleCharacterController target)
    {
        // This check comes before the null checks. With BuffAlwaysSucceed set in a debug build,
        // the result is true even for a null attacker or target.
        if(Debug.isDebugBuild)
        {
            var _gameConfig = ProjectContext.Instance.Container.Resolve<RingsGameConfig>();
            if (_gameConfig.BuffAlwaysSucceed)
                return true;     
        }

        if (attacker == null)
        {
            Debug.LogError("#ConfigGameplay# You are trying to calculate a secondary effect from an attacker, but it doesn't exists");
            return false;
        }

        if (target == null)
        {
            Debug.LogError("#ConfigGameplay# You are trying to calculate a secondary effect to a target, but it doesn't exists");
            return false;
        }

        // Calculamos la probablidad de que una alteración de estado tenga éxito
        float rate = target.GetStatValue(RingsStatType.MAG_DEF) - attacker.GetStatValue(RingsStatType.INTE);
        // rate is the failure chance in percent, floored at 10 so success never goes above 90%.
        // Example: MAG_DEF 40 and INTE 15 give 25, about a 75% success. A rate of 100 or more
        // always fails.
        if (rate < 10)
            rate = 10;

        // En base a esta probabilidad hacemos la comparación del resultado
        if (rate > UnityEngine.Random.Range(0f, 100f))
        {
            return false;
        }

		
        return true;
    }

	// Compares two elements
	public static ELEMENT_COMPARISION CompareElements(ELEMENT_TYPE element1, ELEMENT_TYPE element2)
	{
		// The result is from element1's side. FIRE, NATURE and WATER form a cycle. DARKNESS and
		// LIGHT each return STRONGER against the other and never WEAKER.
		if (element1 == ELEMENT_TYPE.FIRE)
		{
            if (element2 == ELEMENT_TYPE.NATURE)
                return ELEMENT_COMPARISION.STRONGER;
            else if (element2 == ELEMENT_TYPE.WATER)
                return ELEMENT_COMPARISION.WEAKER;
            else
                return ELEMENT_COMPARISION.EQUAL;
		}
        else if (element1 == ELEMENT_TYPE.NATURE)
        {
            if (element2 == ELEMENT_TYPE.WATER)
                return ELEMENT_COMPARISION.STRONGER;
            else if (element2 == ELEMENT_TYPE.FIRE)
                return ELEMENT_COMPARISION.WEAKER;
            else
                return ELEMENT_COMPARISION.EQUAL;
        }
        else if (element1 == ELEMENT_TYPE.WATER)
        {
            if (element2 == ELEMENT_TYPE.FIRE)
                return ELEMENT_COMPARISION.STRONGER;
            else if (element2 == ELEMENT_TYPE.NATURE)
                return ELEMENT_COMPARISION.WEAKER;
            else
                return ELEMENT_COMPARISION.EQUAL;
        }
        else if (element1 == ELEMENT_TYPE.DARKNESS)
        {
            if (element2 == ELEMENT_TYPE.LIGHT)
                return ELEMENT_COMPARISION.STRONGER;
            else
                return ELEMENT_COMPARISION.EQUAL;
        }
        else if (element1 == ELEMENT_TYPE.LIGHT)
        {
            if (element2 == ELEMENT_TYPE.DARKNESS)
                return ELEMENT_COMPARISION.STRONGER;
            else
                return ELEMENT_COMPARISION.EQUAL;
		} 
        else {
			// Any other element logs an error and counts as EQUAL, so it gets no bonus in either
			// direction.
			Debug.LogError ("#ConfigGameplay# Comparission between "+element1.ToString()+" and "+element2.ToString()+" is not covered by the options");
            return ELEMENT_COMPARISION.EQUAL;
        }
    }

	//Given level, return Max XP
	public static int GetMaxXPForLevel(int level)
	{
        // Cubic curve plus 15: level 1 needs 16 and level 10 needs 1015. Above level 1290 the
        // result overflows int.
        return (level * level * level) + 15;
	}
}
