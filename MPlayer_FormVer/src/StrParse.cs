/*
 * Parses numbers and dates with the invariant culture, so the results don't depend on the
 * machine's regional settings. The To methods throw on bad input, while the Try methods return
 * false instead.
 */
using System;
using System.Globalization;

public static class StrParse
{
    public static Int32 ToInt32(string input_)
    {
        return Int32.Parse(input_, CultureInfo.InvariantCulture);
    }

    public static double ToDouble(string input_)
    {
        return double.Parse(input_, CultureInfo.InvariantCulture);
    }

    public static System.DateTime ToDateTime(string input_)
    {
        // AssumeUniversal treats text without an offset as UTC, and the result is converted to
        // local time.
        return System.DateTime.Parse(input_, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal);
    }

    public static bool TryInt32(string input_, out int result)
    {
        return Int32.TryParse(input_, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
    }

    public static bool TryDouble(string input_, out double result)
    {
        return Double.TryParse(input_, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
    }

    public static bool TryDateTime(string input_, out DateTime result) 
    {
        return System.DateTime.TryParse(input_, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out result);
    }

}
