/*
 * Acts as an encyclopedia icon that shows its description bubble when highlighted and opens the
 * code entry panel when chosen. Setup must run before Highlight, Select or Deselect, because it
 * caches the panel they use and marks the icon selectable.
 */
using UnityEngine;

public class AddSkinCodeButton : AbstractSelectableIcon
{
    [Header("Highlight")]
    [SerializeField]
    private GameObject HighLightObject;

    private EncyclopediaPanel encyclopediaPanel;

    public void Setup()
    {
        encyclopediaPanel = FindObjectOfType<EncyclopediaPanel>();

        Selectable = true;
    }

    public override void Select()
    {
        HighLightObject.SetActive(true);
        encyclopediaPanel.InfoBubble.Hide();

        GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<CodeEntryPanel>().ShowPanel();
    }

    public override void Highlight()
    {
        HighLightObject.SetActive(true);  
        
        // The cast assumes the panel's bubble is an EncyclopediaInfoBubble, which is placed at
        // this icon's anchor before its add-skin text is set.
        EncyclopediaInfoBubble encyclopediaBubble = encyclopediaPanel.InfoBubble as EncyclopediaInfoBubble;

        encyclopediaBubble.SetTarget(bubbleAnchorPoint.position);
        encyclopediaBubble.SetCachedShowAddSkinDescription();
    }

    public override void Deselect()
    {
        HighLightObject.SetActive(false);
        encyclopediaPanel.InfoBubble.Hide(); 
    }
}
