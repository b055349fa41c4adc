/*
 * A unit on the player's side that enemies can target; a higher Priority draws them first. It is a unit like the enemies
 * (IUnit), so what hurts the units around it (a jumper's landing) hurts it too.
 */
public interface IPlayerUnit : IUnit {
}
