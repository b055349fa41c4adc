/*
 * Marks whatever deals damage (a survivor, a bullet shooter, a drone, an airstrike), so that a
 * Damage and the stats of its target can tell who dealt it.
 */
public interface IDamageDealer {
}
