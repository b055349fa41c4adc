/*
 * Every frame, in the editor too, stretches and rotates this RectTransform into a bar of fixed
 * thickness that joins the positions of two other RectTransforms.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NodeLine : MonoBehaviour
{
    [SerializeField]
    private float lineWidth;
    [SerializeField]
    private RectTransform first;
    [SerializeField]
    private RectTransform second;

    private RectTransform trans;

    private void Start()
    {
        trans = (RectTransform)transform;
    }

    private void Update()
    {
        // An unassigned endpoint falls back to the origin or to (1,1).
        Vector3 one = first?.position ?? Vector2.zero;
        Vector3 two = second?.position ?? Vector2.one;

        // The points are ordered so that one is the left one (or the lower one when x is equal);
        // Atan only covers -90° to 90°, so the bar must run from one towards two.
        if (one.x > two.x || (one.x == two.x && one.y > two.y))
        {
            Vector3 temp = one;
            one = two;
            two = temp;
        }

        float height = two.y - one.y;
        float width = two.x - one.x;
        // A vertical line would divide by zero; with the tiny width, Atan of a huge ratio gives
        // about 90°.
        if (width == 0)
        {
            width = 0.000001f;
        }

        trans.SetSize(new Vector2(Vector2.Distance(one, two), lineWidth));
        // Angle example: one = (0,0), two = (2,2) gives Atan(2/2) = 45°.
        trans.SetPositionAndRotation((Vector2)one + trans.GetTranslationToSpecificPivot(new Vector2(0, 0.5f)),
                                     Quaternion.Euler(0, 0, Mathf.Atan(height / width) * Mathf.Rad2Deg));
    }
}
