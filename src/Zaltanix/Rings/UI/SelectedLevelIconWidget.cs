using UnityEngine;

namespace Zaltanix.Rings.UI
{
    /// <summary>
    /// The marker of the selected level on the chapter map, beside that level's node.
    /// </summary>
    public class SelectedLevelIconWidget : MonoBehaviour
    {
        /// <summary>
        /// Puts the marker under _parent, on _target, facing the side of the path the node is on.
        /// </summary>
        public void Configure(GameObject _target, bool _isLeft, Transform _parent)
        {
            transform.SetParent(_parent);
            transform.position = _target.transform.position;
            Vector3 scale = transform.localScale;
            scale.x = Mathf.Abs(scale.x) * (_isLeft ? -1 : 1);
            transform.localScale = scale;
            gameObject.SetActive(true);
        }
    }
}
