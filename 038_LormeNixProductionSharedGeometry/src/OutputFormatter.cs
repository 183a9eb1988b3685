/*
 * Rounds doubles with midpoints away from zero and formats them with a dot decimal separator and
 * no grouping, whatever the current culture.
 */
using System;
using System.Globalization;

namespace LormeNix.ProductionShared.Geometry;

public static class OutputFormatter
{
    public static readonly NumberFormatInfo InvariantCultureDecimalFormat = new()
    {
        NumberDecimalSeparator = ".",
        PercentDecimalSeparator = ".",
        CurrencyDecimalSeparator = ".",
        NumberGroupSeparator = "",
        PercentGroupSeparator = "",
        CurrencyGroupSeparator = ""
    };

    public static readonly MidpointRounding MidpointRounding = MidpointRounding.AwayFromZero;

    public static double Round(double value, int numberOfDecimas)
    {
        var result = Math.Round(value, numberOfDecimas, MidpointRounding);

        // Only whole-number rounding replaces a result that counts as zero within the distance
        // tolerance with plain 0.0.
        if (numberOfDecimas == 0)
            if (NumericComparisonHelper.IsZero(result, (double)Tolerance.Distance))
                result = 0.0;

        return result;
    }


    public static string FormatDecimal(double value, string format)
    {
        // The format is a composite string such as "{0:F2}", with the value as argument 0.
        return string.Format(InvariantCultureDecimalFormat, format, value);
    }
}
