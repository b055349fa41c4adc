/*
 * Carries the user levels before and after a run into the menu scene, where the meta tree panel
 * shows the unlocks between them and then destroys this object.
 */
using UnityEngine;

public class MenuUnlockShow : MonoBehaviour
{
    public int startingLevel;
    public int finishingLevel;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
