/*
 * Places character views into a fixed set of placeholder slots. usedPlaceHolders runs parallel to
 * teamPlaceholders, is sized in Awake and uses null to mark a free slot. Add fills the first free
 * slot and reparents the view there, Remove frees the slot holding a view with a matching name,
 * and Clear destroys every held view.
 */
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Core.Game.AssetsProviders;
using Zenject;
using System;

namespace Zaltanix.Rings.UI
{
    public class CharacterSelectionManager : MonoBehaviour
    {
        [SerializeField] public List<GameObject> teamPlaceholders = new List<GameObject>();
        [Inject] IAssetProvider assetProvider;
        GameObject[] usedPlaceHolders;

        /// <summary>
        /// The array size is taken in Awake, so it follows the list held at that time.
        /// </summary>
        public void SetPlaceHolders(List<GameObject> teamPlaceholders)
        {
            this.teamPlaceholders = teamPlaceholders;
        }

        private void Awake()
        {            
            usedPlaceHolders = new GameObject[teamPlaceholders.Count];
        }

        public int Add(GameObject currentView, string characterId, Action<string> onClickCallback)
        {
            int slot = GetFreeSlot();
            usedPlaceHolders[slot] = currentView;
            teamPlaceholders[slot].GetComponent<CharacterSelectionPlaceholder>().Setup(characterId, onClickCallback);
            currentView.transform.SetParent(teamPlaceholders[slot].transform);
            // After reparenting, the view is reset to the placeholder origin with unit scale and
            // no rotation.
            currentView.transform.localPosition = Vector3.zero;
            currentView.transform.localScale = Vector3.one;
            currentView.transform.localRotation = Quaternion.identity;

            return slot;
        }

        public void Remove(GameObject characterView)
        {
            for (int i = 0; i < usedPlaceHolders.Length; i++)
            {
                // Matched by GameObject name, and only the first match is removed; the view is
                // detached but not destroyed, so the caller destroys it.
                if (usedPlaceHolders[i] != null && usedPlaceHolders[i].name == characterView.name)
                {
                    usedPlaceHolders[i].transform.parent.DetachChildren();
                    teamPlaceholders[i].GetComponent<CharacterSelectionPlaceholder>().FreeResources();
                    usedPlaceHolders[i] = null;
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the first null index, or 0 when every slot is taken; for example, [A, null, B,
        /// null] gives 1.
        /// </summary>
        public int GetFreeSlot()
        {
            int free = 0;
            for (int i = 0; i < usedPlaceHolders.Length; i++)
            {
                if (usedPlaceHolders[i] == null)
                {
                    free = i;
                    break;
                }
            }
            return free;
        }

        public void ClearSlot(int index)
        {
            if (index >= 0 && index < usedPlaceHolders.Length)
            {
                usedPlaceHolders[index] = null;
            }
        }

        public void Clear()
        {
            // Indexes both collections by teamPlaceholders.Count, so they need the same length.
            for(int i = 0; i < teamPlaceholders.Count; ++i)
            {
                teamPlaceholders[i].transform.DetachChildren();
                if (usedPlaceHolders[i] != null)
                {
                    Destroy(usedPlaceHolders[i].gameObject);
                }
                usedPlaceHolders[i] = null;
            }
        }
    }
}
