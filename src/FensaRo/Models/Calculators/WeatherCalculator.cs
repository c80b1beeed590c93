/*
 * Aviation weather formulas: pressure altitude from an altimeter setting, ISA temperature, density
 * altitude and air density. Pressure altitude feeds density altitude, which in turn feeds air
 * density.
 */
namespace FensaRo.Models.Calculators;

public class WeatherCalculator
{
    public static double Exponent = 5.258;           // exponent in Pressure-Altitude Equation
    public static double Divisor = 145454;           // divisor in Pressure_Altitude Equation.


    public static double ActualAirDensity_lbPCuft(double DensityAltitude)
    {
        // Negative density altitudes are clamped to sea level, so density never exceeds the
        // standard value; at 14,545.4 ft, z is 0.9.
        if (DensityAltitude <= 0) { DensityAltitude = 0; }
        var z = 1 - (DensityAltitude / Divisor);
        return (BaseCalculator.AirDensity_StandardConditions * Math.Pow(z, Exponent));
    }

    public static double FindISAStandardTemperature_Celsius(double Altitude)
    {
        // Integer division drops the remainder: 2,500 ft gives i = 2, so 11 °C.
        var i = (int)Math.Ceiling(Altitude) / 1000;
        return 15 - 2 * i;
    }

    public static double FindISAStandardTemperature_Fahrenheit(double Altitude)
    {
        var i = (int)Math.Ceiling(Altitude) / 1000;
        return 59 - 3.5 * i;
    }

    public static double CalculateDensityAltitude(double PressureAltitude_Ft, double OutsideAirTemp_Celsius)
    {
        var ISA = FindISAStandardTemperature_Celsius(PressureAltitude_Ft);
        var x = OutsideAirTemp_Celsius - ISA;
        // For example, 3,000 ft at 20 °C: ISA is 9 °C, so the result is 3000 + 120 × 11 = 4,320
        // ft.
        return PressureAltitude_Ft + (120 * x);
    }

    public static double CalculatePressureAltitude_Inches(double Altimeter_Inches, double Elevation)
    {
        // For example, 30.12 inHg at 500 ft elevation gives (29.92 − 30.12) × 1000 + 500 = 300 ft.
        return Math.Round((29.92 - Altimeter_Inches) * 1000 + Elevation, 2);
    }

    public static double CalculatePressureAltitude_Millibars(double Altimeter_Millibars, double Elevation)
    {
        // The millibar value is rounded to two decimals in inches before use, so the result can
        // differ slightly from an unrounded conversion.
        var am = ConvertMillibarsToInchesOfMercury(Altimeter_Millibars);
        return CalculatePressureAltitude_Inches(am, Elevation);
    }

    public static double ConvertMillibarsToInchesOfMercury(double Altimeter_Millibars)
    {
        return Math.Round(Altimeter_Millibars * BaseCalculator.ConversionFactor_MillibarsToInMg, 2);
    }
}
