/*
 * Shows the description of a zombie type: SetZombie caches the type, and ApplyCachedInformation
 * copies its description into the text field.
 */
using TMPro;
using UnityEngine;

public class NewZombieDescriptionInfoBubble : AbstractInfoBubble
{
    [SerializeField]
    private TextMeshProUGUI description;

    private ZombieType cachedZombie;
    
    protected override void Awake()
    {
        base.Awake();
    }

    private void ShowBubble() => SetPanelExpanded(true, false);
    
    public void SetZombie(ZombieType zombie) => cachedZombie = zombie;
    
    public override void ApplyCachedInformation()
    {
        description.text = cachedZombie.Description;
    }
}
