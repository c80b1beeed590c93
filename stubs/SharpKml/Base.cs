// Stand-in for the SharpKml library (no package registry here serves it): the base types that
// FensaRo's KML export calls, written for that export alone.
using System.Globalization;

namespace SharpKml.Base;

/// <summary>
/// A position in degrees, with its altitude in metres.
/// </summary>
public class Vector
{
    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public double Altitude { get; set; }

    /// <summary>
    /// KML writes a coordinate as longitude, latitude, altitude.
    /// </summary>
    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", this.Longitude, this.Latitude, this.Altitude);
    }
}

/// <summary>
/// A KML colour, kept in KML's own aabbggrr order.
/// </summary>
public struct Color32
{
    private uint abgr;

    /// <summary>
    /// Reads eight hexadecimal digits, alpha first, then blue, green and red.
    /// </summary>
    public static Color32 Parse(string value)
    {
        return new Color32 { abgr = uint.Parse(value, NumberStyles.HexNumber, CultureInfo.InvariantCulture) };
    }

    public override string ToString()
    {
        return this.abgr.ToString("x8", CultureInfo.InvariantCulture);
    }
}
