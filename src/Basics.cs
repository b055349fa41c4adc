/*
 * Tweens two cubes the same way through two APIs: cubeA uses the DOMove shortcut, and cubeB uses
 * the generic DOTween.To getter and setter.
 */
using UnityEngine;
using DG.Tweening;

public class Basics : MonoBehaviour
{
    public Transform cubeA;
    public Transform cubeB;

    void Start()
    {
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

        // SetRelative makes the target an offset, so the cube swings between its start and start
        // plus (-2,2,0), and -1 loops forever.
        cubeA.DOMove(new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);

        DOTween.To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
    }
}
