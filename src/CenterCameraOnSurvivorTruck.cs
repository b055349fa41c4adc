/*
 * The first ProCamera2D target's transform is tweened to the truck's x and y over duration, with
 * the chosen ease, while its own z is kept.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using UnityEngine;

public class CenterCameraOnSurvivorTruck : MonoBehaviour
{
    [SerializeField]
    private float duration;
    [SerializeField]
    private Ease ease;

    private ProCamera2D camera2D;
    private Tween tween;

    public void CenterOnTruck()
    {
        // A running move is killed first so that two tweens never drive the target at once.
        CancelTween();

        camera2D = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ProCamera2D>();
        var truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();

        // The follow target is moved rather than the camera, so ProCamera2D follows it there.
        Transform camTransform = camera2D.CameraTargets[0].TargetTransform;
        Vector3 takeCameraPosition = camTransform.transform.position;
        Vector3 truckPosition = truck.transform.position;

        takeCameraPosition.x = truckPosition.x;
        takeCameraPosition.y = truckPosition.y;
        tween = camTransform.DOMove(takeCameraPosition, duration).SetEase(ease);
    }

    public void CancelTween()
    {
        // Kill(false) leaves the target where it stopped mid-move.
        tween?.Kill(false);
    }
}
