/*
 * Turns a bound number into a decimal for the view and back into the source's int, float or
 * double, treating null as zero in both directions; every conversion goes through IConvertible
 * with the binding's culture.
 */
using Avalonia.Data.Converters;
using System;


namespace FensaRo.Converters;

public class NullNumericConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        try
        {
            if (value == null)
            {
                return Decimal.Zero;
            }
            // Only OverflowException is caught, for example a double of 1e30, which exceeds
            // decimal's range and so shows as zero.
            return ((IConvertible)value).ToDecimal(culture);
        }
        catch (OverflowException)
        {
            return 0;
        }
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        // Null maps to the zero of the requested type; any target other than int, float or double
        // throws.
        if (value == null)
        {
            if (targetType == typeof(int)) { return 0; }
            if (targetType == typeof(float)) { return 0F; }
            if (targetType == typeof(double)) { return 0D; }
            throw new ArgumentNullException("Unsupported type: " + targetType.FullName);
        }

        // ToInt32 rounds rather than truncates, so a decimal 2.6 from the view comes back as 3.
        if (targetType == typeof(int)) { return ((IConvertible)value).ToInt32(culture); }
        if (targetType == typeof(float)) { return ((IConvertible)value).ToSingle(culture); }
        if (targetType == typeof(double)) { return ((IConvertible)value).ToDouble(culture); }
        throw new ArgumentNullException("Unsupported type: " + targetType.FullName);
    }
}
