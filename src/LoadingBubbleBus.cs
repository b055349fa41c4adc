/*
 * Plays the bus travel scene in one of four directions. It hides everything, reactivates itself,
 * points the truck animation, starts the audio, and shows only the parallax object for that
 * direction. hideAll also deactivates this game object.
 */
using System;
using UnityEngine;


public class LoadingBubbleBus : MonoBehaviour
{
    [SerializeField] private AudioSource        audio;
    [SerializeField] private GameObject         upParallaxObject;
    [SerializeField] private GameObject         downParallaxObject;
    [SerializeField] private GameObject         leftParallaxObject;
    [SerializeField] private GameObject         rightParallaxObject;
    [SerializeField] private SurvivorTruckAnimation survivorTruckAnimation;
    

    public void SetRandomDirection()
    {
        // Integer Random.Range excludes its upper bound, so dirInt is 0 to 3.
        int dirInt = UnityEngine.Random.Range(0, 4);

        var tutorial = TutorialManager.Instance;

        // During the tutorial's bus breakdown step, the direction is always Left.
        if (tutorial.Active && tutorial.currentState == TutorialState.BusBreakdown)
            dirInt = (int) Direction.Left;

        SetDirection(dirInt);
    }

    public void SetDirection(int dirInt)
    {
       
        hideAll();
        
        // Needed because hideAll has just deactivated this same object.
        gameObject.SetActive(true);

        Direction dir = (Direction)dirInt;

        survivorTruckAnimation.SetDirection(dir);

        audio.Play();

        // A value matching none of these cases leaves every parallax object hidden.
        switch (dir)
        {
            case Direction.Up:
                upParallaxObject.SetActive(true);
                break;
            case Direction.Down:
                downParallaxObject.SetActive(true);
                break;
            case Direction.Left:
                leftParallaxObject.SetActive(true);
                break;
            case Direction.Right:
                rightParallaxObject.SetActive(true);
                break;
        }
    }


    public void hideAll()
    {
        audio.Pause();
        upParallaxObject.SetActive(false);
        downParallaxObject.SetActive(false);
        leftParallaxObject.SetActive(false);
        rightParallaxObject.SetActive(false);
        gameObject.SetActive(false);
    }
}
