/*
 * Holds one runway's geometry and identifiers as settable properties, without validation.
 */
namespace FensaRo.Shared.DTOs
{
    public class Runway
    {
        /// <summary>
        /// Declared nullable; ToString handles a null Number, but other readers must check both
        /// strings.
        /// </summary>
        public string? AirportIdentifier { get; set; }
        public string? Number { get; set; }
        public int Length_ft { get; set; }
        public int Width_ft { get; set; }
        public double Latitude_Start { get; set; }
        public double Longitude_Start { get; set; }
        public double Latitude_End { get; set; }
        public double Longitude_End { get; set; }
        public double Elevation_Start_ft { get; set; }
        public double Elevation_End_ft { get; set; }
        public int Heading { get; set; }
        public int TrueHeading { get; set; }
        public decimal DisplaceThreshold_ft { get; set; }

        public override string ToString()
        {
            // A null Number yields an empty string rather than null.
            return Number ?? "";
        }
    }
}
