/*
 * Gives factory machines a conveyor that sends item copies to another machine, with a scale shake
 * on the sending machine each time. SendItem creates the item at this machine's start point and
 * moves it to the destination's start point at conveyorSpeed. When the move finishes, the item is
 * handed to the destination's RecievedItem, so machines can be chained through their destinations.
 * Stop only ends the shake tween; items already moving are not touched.
 */
using DG.Tweening;
using UnityEngine;

public abstract class AbstractFactoryConveyorMachine : AbstractFactoryMachine, IMachineStoppableComponent
{
    [SerializeField]
    protected Transform tweenTransform;

    /// <summary>
    /// Holds the tween that is currently running, so a new send or Stop can kill it before it
    /// starts another.
    /// </summary>
    Tween scaleTween;

    [Header("Conveyor")]
    [SerializeField]
    protected float conveyorSpeed;

    [SerializeField]
    protected AbstractFactoryMachine destination;

    public float ConveyorSpeed
    {
        get
        {
            return conveyorSpeed;
        }
        set
        {
            conveyorSpeed = value;
        }
    }

    public AbstractFactoryMachine Destination
    {
        get
        {
            return destination;
        }
        set
        {
            destination = value;
        }
    }

    public void SendItem(FactoryItem itemPrefab, bool slimed = false)
    {
        // The tween is killed and the scale reset first, so quick sends don't stack shakes on a
        // half-shaken scale; each send restarts from scale one.
        scaleTween?.Kill();

        tweenTransform.localScale = Vector3.one;

        // The shake lasts 0.25 s at strength 0.2, then a 0.15 s tween eases the scale back to one
        // and replaces the stored tween, so Stop can still kill it.
        scaleTween = tweenTransform.DOShakeScale(0.25f, 0.2f).OnComplete(() => scaleTween = tweenTransform.DOScale(Vector3.one, 0.15f));

        // The item is a new copy of the prefab, parented to this machine and placed at its start
        // point.
        FactoryItem newItem = Instantiate(
            itemPrefab,
            startPoint.position,
            Quaternion.identity,
            transform);

        //### first force update because if it was used before it might still have its old position
        newItem.SortOrder.ForceUpdate();

        // Destination must be assigned, since its StartPoint is read here and it gets the item
        // when the move completes.
        newItem.Move(destination.StartPoint.position, conveyorSpeed, () =>
        {
            destination.RecievedItem(newItem);
        });
    }

    public virtual void Stop()
    {
        scaleTween?.Kill();
    }
}
