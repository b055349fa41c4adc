/// <summary>
/// Tests, sets and clears bit flags on a generic struct by unboxing it to int; a T that is neither
/// int nor an int-based enum throws InvalidCastException at the cast.
/// </summary>
public static class FlagsHelper
{
    public static bool IsSet<T>(T flags, T flag) where T : struct
    {
        int flagsVal = (int)(object)flags;
        int flagVal = (int)(object)flag;
        return (flagsVal & flagVal) != 0;
    }

    public static void Set<T>(ref T flags, T flag) where T : struct
    {
        int flagsVal = (int)(object)flags;
        var flagVal = (int)(object)flag;
        flags = (T)(object)(flagsVal | flagVal);
    }

    public static void Unset<T>(ref T flags, T flag) where T : struct
    {
        int flagsVal = (int)(object)flags;
        var flagVal = (int)(object)flag;
        flags = (T)(object)(flagsVal & (~flagVal));
    }
}
