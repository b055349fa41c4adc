/*
 * Event mission tied to the temporary-to-permanent balance transfer. During the loading screen it
 * adds a fixed amount to the food balance, forces the same amount on
 * GameBalanceTempToPermTransition, and marks the event finished. After the sun rises and a further
 * 1.2 s delay, it starts the transfer.
 */
using System;
using UnityEngine;

public class CleanUpMission : GenericEventMission
{
    private int amountToGive;
    private string locaDescription;
    private string locaName;

    public CleanUpMission(int amount, Sprite picture, string id, string name, string description)
    {
        amountToGive = amount;
        Picture = picture;
        MissionId = id;
        locaDescription = description;
        locaName = name;
    }

    public override string NameKey => locaName;

    public override string Name => Loca.Get(NameKey);

    public override string Description => Loca.Get(locaDescription);
    
    public override Sprite Picture { get; }    
    
    public override void StartMission()
    {
  
        // Passed as the second argument, so it is the loading callback and runs inside the loading
        // screen, before transitionTool.
        Action transitionFood = () =>
        {
            GameBalance.Instance.FoodBalance.AddAmount(amountToGive);
            GameObjectSingleton<GameBalanceTempToPermTransition>.Instance.ForceFoodBalance(amountToGive);
            RAGameManager.FindInstance().MarkEventFinished();
        };

        // Passed as the finished callback, so it runs last, after the event has already been
        // marked finished.
        Action transitionTool = () =>
        {
            GameObjectSingleton<GameBalanceTempToPermTransition>.Instance.StartTransfer();
        };

        DoAfterLoadingScreen(transitionTool, transitionFood);
    }


}
