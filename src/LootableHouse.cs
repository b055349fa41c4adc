/*
 * A building looted from inside. The assigned survivor walks from where they stand to the door and
 * hides. Progress advances only while that survivor is inside and still targeting the house. Then
 * they walk back out and reappear. SetupHouse builds a trigger collider from the parent's rect
 * plus any building height, finds the door as DestroyableHouse does, and wires the optional door
 * feedback sprites. Every character move goes through characterMove, which keeps one tween and one
 * pending completion callback. A new move or a new assignment therefore runs the previous move's
 * callback first.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class LootableHouse : ProgressLootable
{
    [SerializeField] private Transform door;
    [SerializeField] private float entryPointOffset = 1;
    public bool UseHouseFeedback = true;
    private SpriteRenderer doorSprite;
    private Vector3 entryPoint;
    private LootableHouseFeedback houseFeedBack;
    private bool isSetup;
    public CharacterBehaviour SurvivorInBuilding { get; private set; }

    /// <summary>
    /// The point entryPointOffset units below the door, or the house's own position when no door is
    /// set.
    /// </summary>
    public override Vector3 Position => door != null ? door.position - Vector3.up * entryPointOffset : transform.position;

    public Vector3 DoorPosition => door.position;

    private Tween tween;
    private Action cachedAction;

    protected override void startImpl()
    {
        SetupHouse();
    }

    /// <summary>
    /// Guarded by isSetup, so the early call from DestroyableHouse makes the later call from
    /// startImpl return at once.
    /// </summary>
    public void SetupHouse()
    {
        if (isSetup)
        {
            return;
        }

        var collider = gameObject.AddComponent<BoxCollider2D>();
        var rectTransform = transform.parent.GetComponent<RectTransform>();
        var size = rectTransform.rect.size;
        
        var heightController = rectTransform.GetComponentInParent<BuildingHeightController>();
        if (heightController != null)
        {
            var height = heightController.GetComponent<RectTransform>().rect.size.y;
            size.y += height;
            // Shifting the centre up by half the added height makes the collider grow upward only.
            // Example: a height of 2 adds 2 to size.y and 1 to the offset.
            collider.offset += Vector2.up * height / 2f;
        }

        collider.size =  size;
        collider.isTrigger = true;
        
        if (door == null)
        {
            var lootableDoor = transform.parent.GetComponentInChildren<LootableHouseDoorTarget>();
            if (lootableDoor == null)
            {
                door = transform.parent.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.gameObject.name.Contains("door"));
            }
            else
            {
                door = lootableDoor.transform;
            }
        }

        // A door is needed from here on; doorSprite, DoorPosition and the enter and leave moves
        // all read it.
        doorSprite = door.GetComponentInChildren<SpriteRenderer>();
        houseFeedBack = transform.GetComponentInParent<MapGeneration.CompositePrefab>()?.GetComponentInChildren<LootableHouseFeedback>();
        if (UseHouseFeedback && houseFeedBack != null)
        {
            houseFeedBack.AssignToLootableHouse(this);
        }

        // Houses start with the door shown closed.
        SetDoorOpenState(false);
        
        isSetup = true;
    }

    public event Action<LootableHouse> HouseEntered;
    public event Action<LootableHouse> HouseLeft;


    private void Enter()
    {
        SetDoorOpenState(true);
        SurvivorInBuilding = currentLooter;
        // Remembered so Leave can walk the survivor back to the same spot.
        entryPoint = currentLooter.transform.position;

        // The survivor is placed at their current spot, tweened to the door over 1 second and
        // hidden on arrival.
        characterMove(entryPoint, currentLooter, door.position, () =>
        {
            currentLooter.Hide();
        });

        HouseEntered?.Invoke(this);
    }


    private void Leave()
    {
        var lootingCharacter = SurvivorInBuilding;
        if (lootingCharacter == null)
        {
            return;
        }

        // A dead survivor is left alone; CharacterDiedImpl clears the occupant instead.
        if (lootingCharacter.IsCompletelyDamaged)
        {
            return;
        }
        unassignCharacter(lootingCharacter);
        var finishedCharacter = lootingCharacter;
        // Cleared before the walk out, so Update stops progressing at once.
        SurvivorInBuilding = null;
        characterMove(door.position, finishedCharacter, entryPoint, () =>
        {
            // The survivor may die during the walk out, and a dead one must stay hidden.
            if (!finishedCharacter.IsCompletelyDamaged)
            {
                finishedCharacter.Show();
            }

            SetDoorOpenState(false);
        });

        // currentLooter is cleared only when it is the survivor leaving, not a newer assignee.
        if (currentLooter == lootingCharacter)
        {
            currentLooter = null;
        }
        
        HouseLeft?.Invoke(this);
    }

  public void SetDoorOpenState(bool state)
  {
      // Without feedback sprites, the door sprite is never changed.
      if (houseFeedBack == null)
      {
          return;
      }
      if (state)
      {
          if (houseFeedBack.OpenDoor != null)
          {
              doorSprite.sprite = houseFeedBack.OpenDoor;
          }
      }
      else
      {
          if (houseFeedBack.ClosedDoor != null)
          {
              doorSprite.sprite = houseFeedBack.ClosedDoor;
          }
      }
  }

    private void characterMove(Vector3 startPosition, CharacterBehaviour character, Vector3 destination, Action moveFinishCallback) {
        // Finishing an interrupted move's callback first keeps its hide, show or door change from
        // being lost.
        cachedAction?.Invoke();
        cachedAction = () => {
            moveFinishCallback?.Invoke();
            // Cleared inside the callback, so the callback runs at most once even though two paths
            // can call it.
            cachedAction = null;
        };
        // Killing the tween does not trigger OnComplete, which is why the pending callback is run
        // by hand above.
        tween?.Kill();
        character.transform.position = startPosition;
        tween = character.transform.DOMove(destination, 1f).OnComplete(() => {
            cachedAction?.Invoke();
        });

    }

    // Update is called once per frame
    private void Update()
    {
        if (WasLootet)
        {
            return;
        }

        if (!OpenCommand)
        {
            return;
        }

        // Progress needs the occupant to be the current looter and still targeting this house.
        if (IsCharacterTargetingMe(currentLooter) && SurvivorInBuilding == currentLooter)
        {
            DoProgress();
        }
        else
        {
            // Someone other than the current looter is inside and alive, so they are sent out.
            if (SurvivorInBuilding != null)
            {
                if (SurvivorInBuilding != currentLooter)
                {
                    if (!SurvivorInBuilding.IsCompletelyDamaged)
                    {
                        Leave();
                    }
                }
            }
        }
    }

    protected override void HandlingAssigningImpl(CharacterBehaviour characterResponsibleFor) {
        // A new assignment first runs any pending move callback, so a half-done enter or leave
        // finishes.
        cachedAction?.Invoke();
    }

    protected override void onStartUnlocking(CharacterBehaviour character)
    {
        // While occupied, a new unlock only evicts the occupant; this call does not assign or move
        // the new character.
        if (SurvivorInBuilding != null)
        {
            if (!SurvivorInBuilding.IsCompletelyDamaged)
            {
                Leave();
            }

            return;
        }

        assignLooter(character);
        Enter();
    }

    protected override void onFinishedLooting()
    {
        if (SurvivorInBuilding != null)
        {
            // The survivor is sent out before the house object is destroyed.
            Leave();
        }

        Destroy(gameObject);
    }

    protected override void HandlingQuittetByImpl(CharacterBehaviour characterResponsibleFor)
    {
        // Only the current looter, while inside, leaves when they quit.
        if (SurvivorInBuilding == null)
        {
            return;
        }

        if (currentLooter != characterResponsibleFor)
        {
            return;
        }

        if (currentLooter != SurvivorInBuilding)
        {
            return;
        }

        if (!SurvivorInBuilding.IsCompletelyDamaged)
        {
            Leave();
        }
    }

    protected override void CharacterDiedImpl()
    {
        // Dropping the callback and tween keeps a dead character from being shown or moved later.
        SurvivorInBuilding = null;
        cachedAction = null;
        tween?.Kill();
    }
}
