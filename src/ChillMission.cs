/*
 * Event mission that applies a configured chill amount to a ChillRating and then marks the event
 * finished. The empty action goes in as the finished callback and the chill work as the loading
 * callback. As a result, the chill runs during the loading screen rather than after it.
 */
using System;
using UnityEngine;

public class ChillMission : GenericEventMission
{
    private readonly ChillRating chillrating;
    private readonly int chillAmount;
    private readonly string locaDescription;
    private readonly string name;

    public ChillMission(ChillRating rating, Sprite picture, string locaName, string locaDesc, int number, string id)
    {
        chillrating = rating;
        Picture = picture;
        name = locaName;
        locaDescription = locaDesc;
        chillAmount = number;
        MissionId = id;
    }

    public override string NameKey => name;

    public override string Name => Loca.Get(NameKey);

    public override string Description => Loca.Get(locaDescription);
    public override Sprite Picture { get; }


    public override void StartMission()
    {
        Action chillRate = () =>
        {
            // The chill is applied before MarkEventFinished, so the event ends only after the
            // rating has changed.
            chillrating.Chill(chillAmount);
            RAGameManager.FindInstance().MarkEventFinished();
        };

        Action onLoading = () =>
        {

        };
        DoAfterLoadingScreen( onLoading, chillRate);
    }
}
