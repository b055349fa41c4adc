/// <summary>
/// Serializable pair of a buff kind and its amount.
/// </summary>
[System.Serializable]
public struct BuffStruct {
    public BuffType type;
    public float amount;
}
