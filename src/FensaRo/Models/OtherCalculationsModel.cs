/*
 * Plain container for supporting figures of the flight calculation, such as altitude and time at
 * power loss, true airspeed, turn radius, load factor and stall and glide ratios, as settable
 * properties with no logic of their own; units follow the name suffixes.
 */
namespace FensaRo.Models
{
    public class OtherCalculationsModel
    {
        public double Other_AltitudeAtPowerFailure_Ft { get; set; }
        public double Other_TimeToPowerLoss_Seconds { get; set; }
        public double Other_TrueAirspeed_Kn { get; set; }
        public double Other_PrimaryTurn_GlideRatio { get; set; }
        public double Other_PrimaryTurn_GlideStallRatio { get; set; }
        public double Other_PrimaryTurn_StallSpeed { get; set; }
        public double Other_PrimaryTurn_Radius_Ft { get; set; }
        public double Other_PrimaryTurn_LoadFactor { get; set; }
        public double Other_Turnback_RadiusToAlign_Ft { get; set; }
        public double Other_TurnBack_StallSpeed_Kn { get; set; }
        public double Other_GlideBack_GlideStallRatio { get; set; }
        public double Other_PrimaryTurn_AltitudeDrop { get; set; }
        public int Other_Aircraft_VRef { get; set; }

        public OtherCalculationsModel() { }
    }
}
