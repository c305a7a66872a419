/*
 * Bobs the assigned transform 10 local units up and back, half a second each way, without end.
 */
using DG.Tweening;
using UnityEngine;


public class Animate : MonoBehaviour
{
    [SerializeField] private Transform animatedGo;
    
    public void StartTween()
    {
        animatedGo
            .DOLocalMoveY(animatedGo.localPosition.y + 10f, .5f)
            .SetLoops(-1, LoopType.Yoyo);
    }
}
