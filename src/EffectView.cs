/*
 * Destroys its own game object lifeTime seconds after Start by scheduling EffectFinished with
 * Invoke.
 */
using UnityEngine;
using Zenject;

public class EffectView : MonoBehaviour
{
    public float lifeTime;

    void Start()
    {
        Invoke("EffectFinished", lifeTime);
    }

    void EffectFinished()
    {
        GameObject.Destroy(this.gameObject);
    }
}
