/*
 * Every frame, in the editor as well as in play mode, assigns one serialized material as the
 * shared material of every SpriteRenderer on this object and its children.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AllowSeeThrough : MonoBehaviour
{

    [SerializeField]
    private Material seeThroughSpriteMaterial;

    void Update()
    {
        SpriteRenderer[] spriteRendererComponents = GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer renderer in spriteRendererComponents)
        {
            renderer.sharedMaterial = seeThroughSpriteMaterial;
        }
    }
}
