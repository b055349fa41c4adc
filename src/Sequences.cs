/*
 * On Start, builds one DOTween sequence that moves, rotates, scales and shifts the target, then
 * plays it four times as a yoyo.
 */
using UnityEngine;
using DG.Tweening;

public class Sequences : MonoBehaviour
{
    public Transform target;

    void Start()
    {
        Sequence mySequence = DOTween.Sequence();

        mySequence.Append(target.DOMoveY(2, 1)); // run first

        mySequence.Join(target.DORotate(new Vector3(0, 135, 0), 1)); // equivalent to .insert(0)

        mySequence.Append(target.DOScaleY(0.2f, 1));

        // Duration() here is 2 s from the two 1-second appends, so the relative X move spans the
        // whole sequence.
        mySequence.Insert(0, target.DOMoveX(4, mySequence.Duration()).SetRelative());

        mySequence.SetLoops(4, LoopType.Yoyo);

    }
}
