/// <summary>
/// Rounds a float to one decimal place and drops a trailing zero, so 12.34 gives 12.3 and 5.0 gives
/// 5.
/// </summary>
public static class Rounding
{
    public static string RoundNumberToString(this float num)
    {
        string str = num.ToString("F1");
        return string.Format("{0:G29}", decimal.Parse(str));
    }
}
