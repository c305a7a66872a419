/*
 * Places added objects alternately under two grid parents, the first, third and every later
 * odd-numbered addition going under the first grid. Each placed object gets unit scale and a Z
 * rotation of ChildRotationAngle. Initialize restarts the alternation from the first grid.
 * RemoveGameObject unparents a matching child found under either grid, and Clear destroys every
 * child of both.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Rings.Widgets
{
    public class DoubleGridWidget : MonoBehaviour
    {
        [SerializeField] private GameObject charactersGrid1;
        [SerializeField] private GameObject charactersGrid2;
        [SerializeField] private float ChildRotationAngle;

        private int index;
        

        public void Initialize()
        {
            index = 0;
        }

        public void AddGameObject(GameObject go)
        {
            Transform parent = charactersGrid2.transform;
            if (index % 2 == 0)
                parent = charactersGrid1.transform;

            index++;
            go.transform.SetParent(parent);
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.Euler(0, 0, ChildRotationAngle);
            // The counter here is already incremented and counts additions across both grids, not
            // positions within this parent.
            go.transform.SetSiblingIndex(index);
        }

        public void RemoveGameObject(GameObject go)
        {
            foreach (Transform child in charactersGrid1.transform)
            {
                if (child.gameObject == go)
                    child.transform.SetParent(null);
            }
            foreach (Transform child in charactersGrid2.transform)
            {
                if (child.gameObject == go)
                    child.transform.SetParent(null);
            }
            
        }

        public void Clear()
        {
            foreach (Transform child in charactersGrid1.transform)
            {
                // Destroy takes effect at the end of the frame, so the loop still sees every
                // child; Clear leaves the alternation counter as it was.
                GameObject.Destroy(child.gameObject);
            }
            foreach (Transform child in charactersGrid2.transform)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
    }
    
}
