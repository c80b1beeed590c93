/*
 * Picks the shared green or coral brush by testing a numeric value against a rule in the converter
 * parameter, written as an operator and an operand joined by a pipe, such as "gte|0". A value that
 * does not parse as a double, or a missing parameter, yields false instead of a brush.
 */
using Avalonia.Data.Converters;
using Avalonia.Media;
using System;

namespace FensaRo.Converters.StyleConverters;

public class ValidateNumericValueConverter : IValueConverter
{
    /// <summary>
    /// Static, so every binding receives the same brush instances.
    /// </summary>
    public static SolidColorBrush Success = new SolidColorBrush(Colors.LightGreen);
    public static SolidColorBrush Failure = new SolidColorBrush(Colors.LightCoral);

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        double val = 0;
        bool invalid = false;

        // TryParse here uses the current culture, not the culture argument, so a text like "1,5"
        // can read differently by locale.
        if (value == null || !double.TryParse(value.ToString(), out val))
        {
            return false;
        }

        if (parameter == null)
        {
            return false;
        }

        string[] args = parameter.ToString().Split("|");
        string op = "=";
        // With no operand the value is compared with itself, so "=" passes and "!=" fails; an
        // operand that does not parse leaves comparisonValue at 0, since TryParse writes 0 on
        // failure.
        double comparisonValue = val;

        if (args.Length > 0)
        {
            op = args[0];

            if (args.Length > 1)
            {
                double.TryParse(args[1], out comparisonValue);
            }
        }

        // Each case marks the value invalid when its rule does not hold; for example "lt|10" with
        // 12 fails because 12 >= 10.
        switch (op)
        {
            case "eq":
            case "=":
                if (val != comparisonValue)
                {
                    invalid = true;
                }
                break;
            case "neq":
            case "!=":
                if (val == comparisonValue)
                {
                    invalid = true;
                }
                break;
            case "lte":
            case "<=":
                if (val > comparisonValue)
                {
                    invalid = true;
                }
                break;
            case "gte":
            case ">=":
                if (val < comparisonValue)
                {
                    invalid = true;
                }
                break;
            case "lt":
            case "<":
                if (val >= comparisonValue)
                {
                    invalid = true;
                }
                break;
            case "gt":
            case ">":
                if (val <= comparisonValue)
                {
                    invalid = true;
                }
                break;
            // An operator not listed above always gives the failure brush.
            default:
                invalid = true;
                break;
        }

        if (invalid)
        {
            return Failure;
        }
        return Success;
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
