/*
 * A component that resets itself when its object goes back into the GameObjectPool.
 */
public interface IObjectAddedToPool {
    void onAddedObjectToPool();
}
