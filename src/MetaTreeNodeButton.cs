/*
 * Scrolls the meta tree to this button's node when the event system selects it while a joystick is
 * in use; selection from other input leaves the scroll alone.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MetaTreeNodeButton : MonoBehaviour, ISelectHandler, IEventSystemHandler
{
    private InputInformation inputInformation;
    private MetaTreePanel metaTreePanel;
    private MetaTreeNode node;


    private void Awake()
    {
        node = GetComponentInParent<MetaTreeNode>();
        metaTreePanel = GetComponentInParent<MetaTreePanel>();
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
    }


    public void OnSelect(BaseEventData eventData)
    {
        if (inputInformation.UsingJoystick)
        {
            metaTreePanel.SnapToNode(node);
        }
    }
}
