/*
 * On Start, reports the cutscene's end to the CutsceneLoader singleton, which saves the seen flag
 * and destroys itself.
 */
using UnityEngine;

public class CutsceneFinishNotifier : MonoBehaviour
{
    private void Start()
    { GameObjectSingleton<CutsceneLoader>.Instance.TriggerFinishedCallback(); }
}
