/*
 * A timestamped, event-labelled point on the flight track whose constructors all chain to the
 * parameterless one, so each gets the local creation time and zero coordinates unless given
 * others.
 */
using LiveChartsCore.Defaults;
using System;
using FensaRo.Models.Enums;

namespace FensaRo.Models
{
    public class Point3D
    {      
        public DateTime TimeStamp { get; set; }        
        public FlightEvents Label { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        
        public Point3D() {
            TimeStamp = DateTime.Now;
            X = 0;
            Y = 0;
            Z = 0;
        }
        public Point3D(FlightEvents eventLabel) : this()
        {
            Label = eventLabel;            
        }
        public Point3D (double x, double y, double z) : this()
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Point3D(FlightEvents eventLabel, double x, double y, double z) : this()
        {
            Label = eventLabel;
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Copies label and coordinates but not the timestamp, which this() sets to the copy's own
        /// creation time; null throws.
        /// </summary>
        public Point3D(Point3D startFrom) : this() {
            if (startFrom == null) { throw new ArgumentNullException( nameof(startFrom)); }
            Label = startFrom.Label;
            X = startFrom.X;
            Y = startFrom.Y;
            Z = startFrom.Z;
        }

        /// <summary>
        /// Projects onto a 2D chart with X as the horizontal axis and Z as the vertical, dropping
        /// the lateral Y.
        /// </summary>
        public ObservablePoint AsObservablePoint() 
        {
            return new ObservablePoint(X, Z);
        }

        /// <summary>
        /// Writes label, X, Y and Z in that order, with no timestamp, using the enum name and
        /// current-culture number formatting.
        /// </summary>
        public string ToCSVString() 
        {
            return $"{Label},{X},{Y},{Z}";
        }
    }
}
