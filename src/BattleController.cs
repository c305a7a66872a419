/*
 * Exposes the most recently awakened controller through a static field, alongside a turn manager
 * reference.
 */
using UnityEngine;
using Zaltanix.Rings.RPG.TurnManager;

public class BattleController : MonoBehaviour {
    public TurnManager tm;

    public static BattleController _instance;

    public const float UPDATE_BAR_TIME = 0.5f;


    private void Awake()
    {
        _instance = this;
    }
}
