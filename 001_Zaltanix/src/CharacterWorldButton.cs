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
    // the pointer is over UI.
    if (EventSystem.current.IsPointerOverGameObject())
    {
            Debug.Log("no click button: " + EventSystem.current.currentSelectedGameObject.name);
    }
    else
    {
            Debug.Log("click button");
        }
    }
}
