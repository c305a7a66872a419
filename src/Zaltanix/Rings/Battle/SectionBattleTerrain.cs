/*
 * Per-section scene data: the normal and skill cameras, the acting local character's skill spot,
 * and slots that local and enemy characters fill in order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Rings.Battle
{
    public class SectionBattleTerrain : MonoBehaviour
    {
        public UnityEngine.Camera sectionCamera;
        public UnityEngine.Camera localSkillCamera;

        public Transform localSkillPosition;
        [SerializeField] public List<GameObject> localCharactersPositions = new List<GameObject>();
        public List<GameObject> enemyCharactersPositions = new List<GameObject>();
    }
}
