/*
 * An empty MonoBehaviour whose Start and Update callbacks do nothing.
 */
using UnityEngine;

using Zaltanix.Frameworks.MVC;

public class MessageBusTester : MonoBehaviour{

    void Start(){
    }
    void Update(){
    }
}
