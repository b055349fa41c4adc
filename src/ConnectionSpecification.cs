/*
 * Serializable side of a tile prefab: which kind of connection it has in which direction.
 */
[System.Serializable]
public class ConnectionSpecification {
    public ConnectionType connectionType;
    public Direction direction;

    public ConnectionSpecification() {
    }

    public ConnectionSpecification(ConnectionType connectionType, Direction direction) {
        this.connectionType = connectionType;
        this.direction = direction;
    }
}
