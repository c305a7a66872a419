using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class CharacterWorldButton : MonoBehaviour
{

    // Start is called before the first frame update
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    // Logs every frame whether the pointer is over UI; currentSelectedGameObject can be null while
    // the pointer is over UI, and is then logged as none.
    if (EventSystem.current.IsPointerOverGameObject())
    {
            GameObject selected = EventSystem.current.currentSelectedGameObject;
            Debug.Log("no click button: " + (selected != null ? selected.name : "none"));
    }
    else
    {
            Debug.Log("click button");
        }
    }
}
