/*
 * Logs whether Zenject injected a SceneService into this component, checking from an inject method
 * after field injection.
 */
using UnityEngine;
using Zenject;

public class RetrieveServiceSecondScene : MonoBehaviour
{
    [Inject]
    private SceneService service;

    [Inject]
    private void OnInject()
    {
        if(service == null)
        {
            // Both branches log at error level, so the result shows in the error console either
            // way.
            Debug.LogError("No está el servicio");
        }
        else
        {
            Debug.LogError("Servicio encontrado");
        }
    }
}
