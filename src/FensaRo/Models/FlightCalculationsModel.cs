/*
 * Plain container for the results of one climbout, turn and glide-back calculation, filled by
 * other code, with two read-only strings that format the altitude limits for display.
 */
namespace FensaRo.Models
{
    public class FlightCalculationsModel
    {
        public double Climbout_DistanceOffRunwayEnd_Ft { get; set; }
        public double Climbout_AscentToDescentRatio { get; set; }
        public double PrimaryTurn_AltitudeAtEndofTurn_Ft { get; set; }
        public double PrimaryTurn_DistanceFromRunwayEnd_Ft { get; set; }
        public double PrimaryTurn_Degrees { get; set; }
        public double PrimaryTurn_TimeInTurn_Seconds { get; set; }
        public double PrimaryTurn_OptimalTurn_Degrees { get; set; }
        public double Glideback_AltitudeOverRunway_Ft { get; set; }
        public double Glideback_TouchDownPointRelativeToRunwayEnd_Ft { get; set; }
        public double Glideback_TouchDownPointRelativeToRunwaySide_Ft { get; set; }
        public double Glideback_TimeInGlideBack_Seconds { get; set; }
        public double Glideback_TotalTimeSincePowerLoss_Seconds { get; set; }
        public double Glideback_MaximumAltitudeToReachRunway_Ft { get; set; }
        /// <summary>
        /// Maps the value to text: zero or below gives "Impossible", above 3000 gives "&gt; 3000",
        /// otherwise N0 rounds to whole feet with group separators of the current culture, so
        /// 1234.6 shows as "1,235" under an English culture.
        /// </summary>
        public string Glideback_MaximumAltitudeToReachRunway_String
        {
            get
            {
                if (Glideback_MaximumAltitudeToReachRunway_Ft <= 0) { return "Impossible"; }
                if (Glideback_MaximumAltitudeToReachRunway_Ft > 3000) { return "> 3000"; }
                return Glideback_MaximumAltitudeToReachRunway_Ft.ToString("N0");
            }
        }
        public double Glideback_MinimumAltitudeToReachRunway_Ft { get; set; }
        /// <summary>
        /// Uses the same three-way mapping as the maximum-altitude string, so 0 gives "Impossible"
        /// and 3000 exactly still shows as "3,000".
        /// </summary>
        public string Glideback_MinimumAltitudeToReachRunway_String
        {
            get 
            {
                if (Glideback_MinimumAltitudeToReachRunway_Ft <= 0) { return "Impossible"; }
                if (Glideback_MinimumAltitudeToReachRunway_Ft > 3000) { return "> 3000"; }
                return Glideback_MinimumAltitudeToReachRunway_Ft.ToString("N0");
            }
        }
        public double Glideback_MinimumRunwayLengthAtMinimumAltitude_Ft { get; set; }
        public double Glideback_TotalAltitudeDrop_Ft { get; set; }
        public string Glideback_TouchdownPoint { get; set; }
        public FlightCalculationsModel()
        {
            // Starts as "Unknown" so a new instance never exposes a null touchdown description.
            Glideback_TouchdownPoint = "Unknown";
        }
    }
}
