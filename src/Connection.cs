/*
 * A side of a tile on the map: its direction, its kind (house, road, anything, joined) and the neighbouring
 * tile it faces, if there is one.
 */
public class Connection {
    public Tile BaseTile;
    public Tile ConnectedTile;
    public ConnectionType connectionType;
    public Direction direction;

    public Connection(Tile baseTile, ConnectionType connectionType, Direction direction) {
        BaseTile = baseTile;
        this.connectionType = connectionType;
        this.direction = direction;
    }
}
