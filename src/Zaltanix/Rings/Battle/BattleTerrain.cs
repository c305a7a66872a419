/*
 * Holds the sections of one battle terrain; each wave's terrainSection indexes this list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Rings.Battle
{
    public class BattleTerrain : MonoBehaviour
    {
        public string id;
        public GameObject mapPrefab;
        public List<SectionBattleTerrain> sections = new List<SectionBattleTerrain>();
    }
}
