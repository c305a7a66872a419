/*
 * Groups a character's id, dynamic id, placeholder slot index and battle view.
 */
using Zaltanix.Rings.RingsCharacter;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
    struct CharacterViewInfo
    {
        public string id;
        public string dynamicId;
        public int placeholderIndex;
        public RingsBattleCharacterView view;
    }
}
