/*
 * Marks an object whose position clears fog: it registers with the FogClearingManager while
 * enabled and exposes the shape set and radius the manager uses.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class RemoveFog : MonoBehaviour
{
    [SerializeField]
    private Vector2Int[] customShape;

    private FogClearingManager fogClearingManager;
    [SerializeField]
    private bool useOwnShape;
    private int radiusValue;

    public bool UseOwnShape => useOwnShape;

    public Vector2Int[] CustomShape => customShape;

    /// <summary>
    /// Largest x among the shapes in use, computed on first read and cached, with 0 meaning not yet
    /// computed; shapes (1,3), (4,1) and (2,2) give 4.
    /// </summary>
    public int RadiusValue
    {
        get
        {
            if (radiusValue == 0)
            {
                //get max value of the x in the shape
                var array = useOwnShape ? customShape : fogClearingManager.CutoutShapes;
                var xValues = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(array, t => t.x));
                radiusValue = Mathf.Max(xValues);
            }

            return radiusValue;
        }
    }


    private void OnEnable()
    {
        fogClearingManager = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<FogClearingManager>();
               

        // When no manager is found the remover is not registered.
        if (fogClearingManager != null)
        {
            fogClearingManager.RegisterFogRemover(this);
        }
    }

    private void OnDisable()
    {
        if (fogClearingManager != null)
        {
            fogClearingManager.DeregisterFogRemover(this);
        }
    }
}
