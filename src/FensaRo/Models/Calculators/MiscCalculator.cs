/*
 * Static helpers put a heading on a 1 to 36 scale in tens of degrees, and convert angles,
 * temperatures and pressure between units.
 */
using System;

namespace FensaRo.Models.Calculators {
    public class MiscCalculator {
        public static uint NormalizeHeading(uint heading) {

            // Inputs under 100 count as tens of degrees, so 27 becomes 270.
            if(heading < 100) {
                heading = heading * 10;
            }

            uint numRotations = heading / 360;
            // Removing whole turns leaves 0 to 359.
            heading = heading - (numRotations * 360);

            // Integer division truncates, so 275 degrees gives 27 and 50 gives 5.
            heading = heading / 10;

            // Zero, as from 365 or 0, reports as 36.
            if(heading == 0) heading = 36;

            return heading;
        }

        public static double DegreesToRadians(double degrees) {
            return (degrees * Math.PI) / 180.0;
        }

        public static double RadiansToDegrees(double radians) {
            return (radians * 180.0) / Math.PI;
        }

        public static double CelsiusToFahrenheit(double temp) {
            return (temp * 9.0) / 5.0 + 32.0;
        }

        public static double FahrenheitToCelsius(double temp) {
            return (temp - 32.0) * 5.0 / 9.0;
        }

        public static double MillibarsToInchesMg(double Millibars) {
            return Millibars * BaseCalculator.ConversionFactor_MillibarsToInMg;
        }
    }
}
