/*
 * Formats a number with the current culture's group separators and rounds it to no decimals, so
 * 1234567.8 becomes "1,234,568" under en-US.
 */
using System;
using System.CodeDom;
using System.Globalization;

public static class NumberToString
{
    public static string Format(double value)
    {
        return String.Format(CultureInfo.CurrentCulture, "{0:n0}", value);
    }
}
