/*
 * Empty marker component; FoodRecycler looks up its transform to place the recycled-food feedback.
 */
using UnityEngine;

public class FoodRecycledFeedbackPivot : MonoBehaviour
{
    
}
