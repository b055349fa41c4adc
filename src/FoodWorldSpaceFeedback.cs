/*
 * Gives the food feedback a lazy static Instance. It is found in the scene on first use, and found
 * again if the cached one has been destroyed.
 */
using UnityEngine;

public class FoodWorldSpaceFeedback : AbstractPointsWorldSpaceFeedback {
    
    
    static FoodWorldSpaceFeedback _instance;
    public static FoodWorldSpaceFeedback Instance => _instance ? _instance : _instance = FindObjectOfType<FoodWorldSpaceFeedback>();

}
