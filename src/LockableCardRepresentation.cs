/*
 * Dims a mission card and turns off its interaction when its mission is lockable but not
 * activatable, checked once in Start; without a sibling AbstractMissionCard the component removes
 * itself.
 */
using UnityEngine;

public class LockableCardRepresentation : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private float lockedAlpha;

    private void Start()
    {
        AbstractMissionCard card = GetComponent<AbstractMissionCard>();
        if (card == null)
        {
            Destroy(this);
            return;
        }
        if (card.Mission is ILockableMission lockedMission && !lockedMission.Activatable)
        {
            canvasGroup.alpha = lockedAlpha;
            canvasGroup.interactable = false;
        }
    }
}
