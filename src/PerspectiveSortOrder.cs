/*
 * Sets renderer sorting orders from world height so lower objects draw in front. When linked, it
 * instead copies another renderer's order plus an offset. A component linked to a renderer that
 * has its own PerspectiveSortOrder registers in that target's linkee set and skips its own Update.
 * The target then runs each linkee's DoUpdate right after its own renderers, so linkees read the
 * fresh value. tryInitialize can run Awake and Start early, so ForceUpdate and registration work
 * even before Unity has started the component.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
public class PerspectiveSortOrder : MonoBehaviour
{
    /// <summary>
    /// When set, Start links to the renderer of the nearest other PerspectiveSortOrder among the
    /// parents.
    /// </summary>
    [SerializeField]
    private bool autoLinkToParent;

    [SerializeField]
    private Renderer linkTo;

    private PerspectiveSortOrder cachedLinkedToSortOrder;

    [SerializeField]
    private int linkToAdd;

    /// <summary>
    /// True manages every Renderer in the children, including this object's own; false manages only
    /// this object's Renderer.
    /// </summary>
    [SerializeField]
    private bool manageSubRenderers;

    private Renderer[] renderers;

    private Transform[] rendererTransforms;

    /// <summary>
    /// Mirrors whether linkTo is set; it picks copying the target's order over the height-based
    /// order.
    /// </summary>
    private bool useLink;

    /// <summary>
    /// True when the link target has its own PerspectiveSortOrder, which then drives this
    /// component's DoUpdate, so Update skips it.
    /// </summary>
    private bool useActiveLink;

    /// <summary>
    /// Set by Start, whether Unity calls it or tryInitialize does; DoUpdate does nothing before
    /// that.
    /// </summary>
    private bool initialized;

    /// <summary>
    /// A HashSet, so the repeated registrations from OnEnable and the LinkTo setter add each linkee
    /// only once.
    /// </summary>
    private readonly HashSet<PerspectiveSortOrder> myLinkees = new HashSet<PerspectiveSortOrder>();

    public Renderer LinkTo
    {
        get
        {
            return linkTo;
        }
        // Each assignment reapplies the link: the renderers take the target's sorting layer, and
        // registration at the target's PerspectiveSortOrder is tried again.
        set
        {
            linkTo = value;
            useLink = linkTo != null;
            if (useLink)
            {
                if (renderers != null)
                {
                    Renderer[] array = renderers;
                    foreach (Renderer renderer in array)
                    {
                        renderer.sortingLayerID = linkTo.sortingLayerID;
                    }
                }

                cachedLinkedToSortOrder = linkTo.GetComponent<PerspectiveSortOrder>();
                useActiveLink = cachedLinkedToSortOrder != null;
                tryRegisterAtLinkTo();
            }
            else
            {
                // Unregistering needs the old cached target, so the cache is cleared only
                // afterwards.
                tryUnregisterAtLinkTo();
                cachedLinkedToSortOrder = null;
            }
        }
    }

    public int LinkToAdd
    {
        set => linkToAdd = value;
    }

    private void Awake()
    {
        renderers = manageSubRenderers ? GetComponentsInChildren<Renderer>() : new Renderer[1] { GetComponent<Renderer>() };
        rendererTransforms = renderers.Select((Renderer r) => r.transform).ToArray();
    }

    private void Start()
    {
        initialized = true;
        if (autoLinkToParent)
        {
            // GetComponentsInParent also returns this object's own component, so that one is
            // filtered out by reference.
            PerspectiveSortOrder perspectiveSortOrder = GetComponentsInParent<PerspectiveSortOrder>().FirstOrDefault((PerspectiveSortOrder p) => p != this);
            if (perspectiveSortOrder != null)
            {
                LinkTo = perspectiveSortOrder.GetComponent<Renderer>();
            }
        }

        // Assigning the property to itself runs the setter, so a linkTo set in the Inspector also
        // copies the sorting layer and registers at its target.
        LinkTo = LinkTo;
    }

    public void ForceUpdate()
    {
        tryInitialize();
        PerspectiveSortOrder perspectiveSortOrder = this;
        if (perspectiveSortOrder.linkTo != null)
        {
            // The link target updates first, recursively up the chain, so the order copied in
            // DoUpdate is current.
            PerspectiveSortOrder component = perspectiveSortOrder.linkTo.GetComponent<PerspectiveSortOrder>();
            if (component != null)
            {
                component.ForceUpdate();
            }
        }

        perspectiveSortOrder.DoUpdate();
    }

    private void tryInitialize()
    {
        if (!initialized)
        {
            // Calls the Unity messages directly to build the renderer arrays and the link early;
            // Start sets initialized, so this runs only once.
            Awake();
            Start();
        }
    }

    private void DoUpdate()
    {
        if (!initialized)
        {
            return;
        }

        for (int i = 0; i < renderers.Length; i++)
        {
            Renderer renderer = renderers[i];
            Transform transform = rendererTransforms[i];
            if (!(renderer == null))
            {
                // Height-based: y = 2.5 gives (int)(-250f) = -250 and y = -1 gives 100, so lower
                // objects draw on top. Linked: a target order of 40 with linkToAdd 2 gives 42.
                renderer.sortingOrder = (useLink ? (linkTo.sortingOrder + linkToAdd) : ((int)(transform.position.y * -100f)));
            }
        }

        // Linkees update after this component's own renderers, so they copy the new order.
        if (myLinkees.Count != 0)
        {
            foreach (PerspectiveSortOrder myLinkee in myLinkees)
            {
                myLinkee.DoUpdate();
            }
        }
    }

    private void Update()
    {
        // An actively linked component is driven by its target's DoUpdate rather than in its own
        // Update order.
        if (useActiveLink)
        {
            return;
        }

        DoUpdate();
    }

    private void OnEnable()
    {
        tryRegisterAtLinkTo();
    }

    private void tryRegisterAtLinkTo()
    {
        tryInitialize();
        if (!(cachedLinkedToSortOrder == null))
        {
            cachedLinkedToSortOrder.AddLinkee(this);
        }
    }

    private void OnDisable()
    {
        tryUnregisterAtLinkTo();
    }

    private void OnDestroy()
    {
        tryUnregisterAtLinkTo();
    }

    private void tryUnregisterAtLinkTo()
    {
        if (!(cachedLinkedToSortOrder == null))
        {
            cachedLinkedToSortOrder.RemoveLinkee(this);
        }
    }

    private void AddLinkee(PerspectiveSortOrder perspectiveSortOrder)
    {
        myLinkees.Add(perspectiveSortOrder);
    }

    private void RemoveLinkee(PerspectiveSortOrder perspectiveSortOrder)
    {
        myLinkees.Remove(perspectiveSortOrder);
    }
}
