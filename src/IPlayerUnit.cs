/*
 * A unit on the player's side that enemies can target; a higher Priority draws them first.
 */
public interface IPlayerUnit : IDamagable {
    float Priority {
        get;
    }
}
