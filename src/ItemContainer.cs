/*
 * Holds a pickup given through SetupItemContainer and shows its icon. PickUpItem plays the pickup
 * sound and hands the item out. The container is destroyed unless the item is multi-use with more
 * than one use left.
 */
using UnityEngine;

public class ItemContainer : AbstractItemContainer
{
    private ICharacterPickup containedItem;

    public override ICharacterPickup ContainedItem
    {
        get
        {
            return this.containedItem;
        }
    }

    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    protected SpriteRenderer itemRepresentation;

    [SerializeField]
    private VariableSound pickUpSounds;

    public void SetupItemContainer(ICharacterPickup itemInstance)
    {
        this.containedItem = itemInstance;
        this.itemRepresentation.sprite = itemInstance.Icon;
    }

    public override ICharacterPickup PickUpItem()
    {
        if (ContainedItem == null)
        {
            return null;
        }

        var pickedItem = ContainedItem;
        GameObjectSingleton<SoundSpawner>.Instance.PlaySound(pickUpSounds, transform.position);

        var multiUse = pickedItem as IMultiusePickup;
        // Example: RemainingUses 3 keeps the container and its item, while 1 removes both. This
        // method never changes RemainingUses itself.
        if (multiUse == null || multiUse.RemainingUses <= 1)
        {
            Destroy(this.gameObject);
            // Cleared too because Destroy only takes effect at the end of the frame, so a second
            // PickUpItem in the same frame returns null.
            this.containedItem = null;
        }

        return pickedItem;
    }
   
}
