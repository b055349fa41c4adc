/*
 * On death, spawns the nuke prefab and sets its SkipSound flag.
 */
using UnityEngine;

public class NukeZombie : TreasureZombie
{
    [SerializeField] GameObject nukePrefab;

    protected override void OnDeath()
    {
	GameObject nuke = Instantiate(nukePrefab);
	nuke.GetComponent<Nuke>().SkipSound = true;
    }
}
