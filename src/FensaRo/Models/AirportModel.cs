/*
 * Holds the airport and weather inputs for a flight as observable properties that a view can bind
 * to, with ranges on most numeric fields. The generated setters of fields marked
 * NotifyDataErrorInfo check their Range on every set, while the coordinate ranges carry no such
 * attribute and are not checked on set. Values arrive by copying another instance, from airport
 * and runway data, or from a weather observation, and ResetModel zeroes them. The observation
 * overload reads FieldElevationInFt to work out density altitude, so airport data should be loaded
 * first.
 */
using System;
using System.ComponentModel.DataAnnotations;
using CommunityToolkit.Mvvm.ComponentModel;
using FensaRo.Models.BaseModels;
using FensaRo.Models.Calculators;
using FensaRo.Shared.DTOs;

namespace FensaRo.Models
{
    public partial class AirportModel : ValidationBase
    {
        [ObservableProperty]
        [NotifyDataErrorInfo]
        [Range(1, 16500, ErrorMessage = "Value must be between 0 and 16500")]
        private int runwayLengthInFeet;

        [ObservableProperty]
        [NotifyDataErrorInfo]
        [Range(0, 360, ErrorMessage = "Value must be between 0 and 360")]
        private int runwayHeading;

        [ObservableProperty]
        [NotifyDataErrorInfo]
        [Range(0, 360, ErrorMessage = "Value must be between 0 and 360")]
        private int windHeading;

        [ObservableProperty]
        [NotifyDataErrorInfo]
        [Range(0, 50, ErrorMessage = "Value must be between 0 and 50")]
        private int windSpeedInKnots;

        [ObservableProperty]
        [NotifyDataErrorInfo]
        [Range(-500, 10000, ErrorMessage = "Value must be between -500 and 10000")]
        private int fieldElevationInFt;

        /// <summary>
        /// Has no range and is filled by the observation overload of LoadModel, which derives it
        /// from pressure and temperature.
        /// </summary>
        [ObservableProperty]
        private int densityAltInFt;

        [ObservableProperty]
        private bool useRightPattern;

        [ObservableProperty]
        [NotifyDataErrorInfo]
        [Range(0, 360, ErrorMessage = "Value must be between 0 and 360")]
        private int trueRunwayHeading;

        [ObservableProperty]
        [Range(-90, 90, ErrorMessage = "Value must be between -90 and 90")]
        private double latitudeStart;

        [ObservableProperty]
        [Range(-90, 90, ErrorMessage = "Value must be between -90 and 90")]
        private double latitudeEnd;

        [ObservableProperty]
        [Range(-180, 180, ErrorMessage = "Value must be between -180 and 180")]
        private double longitudeStart;

        [ObservableProperty]
        [Range(-180, 180, ErrorMessage = "Value must be between -180 and 180")]
        private double longitudeEnd;

        [ObservableProperty]
        private string rawObservation;

        /// <summary>
        /// Set by LoadModel(Metar) to record whether the last observation passed in was non-null.
        /// </summary>
        [ObservableProperty]
        private bool metarAvailable;

        public AirportModel()
        {

        }

        /// <summary>
        /// Delegates to LoadModel, so passing null throws ArgumentNullException.
        /// </summary>
        public AirportModel(AirportModel copy) : this()
        {
            LoadModel(copy);
        }

        /// <summary>
        /// Copies runway, wind, elevation, density altitude, pattern side and coordinates, but not
        /// RawObservation or MetarAvailable, which keep this instance's current values.
        /// </summary>
        public void LoadModel(AirportModel model) {
            if (model is null) { throw new ArgumentNullException(); } 
            RunwayHeading = model.RunwayHeading;
            TrueRunwayHeading = model.TrueRunwayHeading;
            RunwayLengthInFeet = model.RunwayLengthInFeet;
            WindHeading = model.WindHeading;
            WindSpeedInKnots = model.WindSpeedInKnots;
            FieldElevationInFt = model.FieldElevationInFt;
            DensityAltInFt = model.DensityAltInFt;
            UseRightPattern = model.UseRightPattern;
            LatitudeEnd = model.LatitudeEnd;
            LatitudeStart = model.LatitudeStart;
            LongitudeEnd = model.LongitudeEnd;
            LongitudeStart = model.LongitudeStart;
        }

        /// <summary>
        /// Each argument may be null independently: a null airport leaves elevation unchanged and a
        /// null runway leaves heading, length and coordinates unchanged, and wind is never touched
        /// here.
        /// </summary>
        public void LoadModel(Airport airport, Runway runway) 
        {
            if(airport is not null) 
            {
                FieldElevationInFt = airport.Elevation_ft;
            }

            if (runway is not null) 
            {
                RunwayHeading = runway.Heading;
                RunwayLengthInFeet = runway.Length_ft;
                TrueRunwayHeading = runway.TrueHeading;
                LatitudeEnd = runway.Latitude_End;
                LatitudeStart = runway.Latitude_Start;
                LongitudeEnd = runway.Longitude_End;
                LongitudeStart = runway.Longitude_Start;
            }
        }

        public void LoadModel(Metar metar) 
        {
            // A null observation only clears this flag, so wind, density altitude and raw text
            // from an earlier observation remain in place.
            MetarAvailable = metar is not null;
            if (MetarAvailable) 
            {
                // Wind values go straight into validated setters, so a direction above 360 or a
                // speed above 50 is stored and flagged as an error rather than rejected.
                WindHeading = metar.Wdir;
                WindSpeedInKnots = metar.Wspd;
                // Altim is in millibars; with the field elevation it gives the pressure altitude,
                // which the reported temperature turns into density altitude, truncated to whole feet.
                DensityAltInFt = (int)WeatherCalculator.CalculateDensityAltitude(WeatherCalculator.CalculatePressureAltitude_Millibars(metar.Altim, FieldElevationInFt), metar.Temp);
                RawObservation = metar.RawOb;
            }            
        }

        /// <summary>
        /// Unlike the copy overload of LoadModel, this also clears MetarAvailable and sets
        /// RawObservation to an empty string.
        /// </summary>
        public void ResetModel() 
        {
            RunwayHeading = 0;
            TrueRunwayHeading = 0;
            RunwayLengthInFeet = 0;
            WindHeading = 0;
            WindSpeedInKnots = 0;
            FieldElevationInFt = 0;
            DensityAltInFt = 0;
            UseRightPattern = false;
            MetarAvailable = false;
            LatitudeEnd = 0;
            LatitudeStart = 0;
            LongitudeEnd = 0;
            LongitudeStart = 0;
            RawObservation = "";
        }
    }
}
