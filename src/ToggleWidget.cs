using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a toggle group reference assigned in the Inspector.
/// </summary>
public class ToggleWidget : MonoBehaviour
{
    [SerializeField] private ToggleGroup group;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
