/*
 * Holds an airport's data and its runway list; nothing is validated.
 */
using System;
using System.Collections.Generic;

namespace FensaRo.Shared.DTOs
{
    public class Airport
    {
        public string Identifier { get; set; }
        public string Name { get; set; }
        public double Latitude_deg { get; set; }
        public double Longitude_deg { get; set; }
        public int Elevation_ft { get; set; }
        /// <summary>
        /// Starts empty, so runways can be added without a null check unless the list is
        /// reassigned.
        /// </summary>
        public List<Runway> Runways { get; set; } = new List<Runway>();
        public DateTime LastUpdated { get; set; }
    }
}
