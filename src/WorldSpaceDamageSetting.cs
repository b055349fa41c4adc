/*
 * An asset holding text prefabs and tween parameters for damage numbers shown in world space.
 * GetPrefab picks the critical or the normal prefab, while the blocked and healed prefabs are
 * exposed only as fields.
 */
using TMPro;
using UnityEngine;

[CreateAssetMenu(menuName = "RA/WorldSpaceDamageSetting")]
public class WorldSpaceDamageSetting : ScriptableObject
{
    [Header("Prefabs")]
    public TMP_Text worldSpaceCritFeedbackPrefab;
    public TMP_Text worldSpaceFeedbackPrefab;
    public TMP_Text blockedFeedbackPrefab;
    public TMP_Text healedFeedbackPrefab;

    /// <summary>
    /// Returns the chosen prefab's transform; the blocked and healed prefabs are never chosen here.
    /// </summary>
    public Transform GetPrefab(bool isCrit)
    {
        if (isCrit)
        {
            return worldSpaceCritFeedbackPrefab.transform;
        }
        else
        {
            return worldSpaceFeedbackPrefab.transform;
        }
    }

    [Header("Scale")]
    public float MinScaleMultiple = 0.9f;
    public float MaxScaleMultiple = 1.2f;
    public float ScaleDuration = 0.5f;
    public int ScaleLoops = 2;

    [Header("Jump")]
    public float JumpPower = 1;
    public int NumJumps = 2;
    public float JumpDuration = 0.25f;

    [Header("Disappear")]
    public float disappearDistance = 1f;
    public float disappearDuration = 0.4f;
}
