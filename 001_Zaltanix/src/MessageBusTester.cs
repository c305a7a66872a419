using UnityEngine;

using Zaltanix.Frameworks.MVC;
using Zaltanix.Frameworks.MVC.MessageBus;

/// <summary>
/// Empty MonoBehaviour; Start and Update do nothing.
/// </summary>
public class MessageBusTester : MonoBehaviour{

    void Start(){
    }
    void Update(){
    }
}
