/*
 * Holds a simulated track in runway-relative feet together with the runway placement needed to
 * project it onto the globe. GetKMLVectorsForFlightEvent keeps the points of one event, orders
 * them by timestamp and converts each to a SharpKml Vector. The feet-per-degree factors must be
 * set non-zero before converting, since each offset is divided by them.
 */
using SharpKml.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using FensaRo.Models.Calculators;
using FensaRo.Models.Enums;

namespace FensaRo.Models
{
    public class FlightPath
    {
        public List<Point3D> Points { get; set; }

        public bool IgnoresWind { get; set; }
        
        // Information needed to export flight path for other applications to use
        public double FieldElevation { get; set; }
        public bool UseRightPattern { get; set; }
        public double LatitudeStart { get; set; }
        public double LongitudeStart { get; set; }
        public int TrueRunwayHeading { get; set; }
        public double LatitudeToFeet { get; set; }
        public double LongitudeToFeet { get; set; }
        public FlightPath() { 
            Points = new List<Point3D>();
        }

        public List<Vector> GetKMLVectorsForFlightEvent(FlightEvents e) {
            return Points.Where(x => x.Label == e).OrderBy(x => x.TimeStamp).Select(x => ConvertPoint3DToVector(x)).ToList();
        }

        private Vector ConvertPoint3DToVector(Point3D point) {
            Vector v = new Vector();
            // X runs along the true runway heading and Y across it; with heading 0, X = 1000 adds
            // 1000 / LatitudeToFeet to latitude and a positive Y subtracts from longitude, placing
            // it west, left of a north-facing runway.
            v.Latitude = LatitudeStart + Math.Cos(MiscCalculator.DegreesToRadians(TrueRunwayHeading)) * point.X / LatitudeToFeet + Math.Sin(MiscCalculator.DegreesToRadians(TrueRunwayHeading)) * point.Y / LatitudeToFeet;
            v.Longitude = LongitudeStart + Math.Sin(MiscCalculator.DegreesToRadians(TrueRunwayHeading)) * point.X / LongitudeToFeet - Math.Cos(MiscCalculator.DegreesToRadians(TrueRunwayHeading)) * point.Y / LongitudeToFeet;

            // For a right pattern both Y terms change sign, mirroring the track so positive Y
            // lands on the right of the runway.
            if (UseRightPattern)
            {
                v.Latitude = LatitudeStart + Math.Cos(MiscCalculator.DegreesToRadians(TrueRunwayHeading)) * point.X / LatitudeToFeet - Math.Sin(MiscCalculator.DegreesToRadians(TrueRunwayHeading)) * point.Y / LatitudeToFeet;
                v.Longitude = LongitudeStart + Math.Sin(MiscCalculator.DegreesToRadians(TrueRunwayHeading)) * point.X / LongitudeToFeet + Math.Cos(MiscCalculator.DegreesToRadians(TrueRunwayHeading)) * point.Y / LongitudeToFeet;
            }

            // Z is height above the field, so the field elevation is added before the
            // feet-to-meters conversion.
            v.Altitude = (FieldElevation + point.Z) * BaseCalculator.ConversionFactor_FeetToMeters; // Want in meters, has to be defined in feet
            return v;
        }
    }
}
