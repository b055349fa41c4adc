/// <summary>
/// Serializable connection kinds with fixed values: House, Road, Anything and Joined.
/// </summary>
[System.Serializable]
public enum ConnectionType {
    House = 0,
    Road = 1,
    Anything = 2,
    Joined = 3
}
