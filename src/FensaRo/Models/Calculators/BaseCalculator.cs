/*
 * Holds one scenario, airport and aircraft model and supplies turn and glide arithmetic. None of
 * the three models is ever null. The parameterless constructor creates defaults. Each Load method
 * swaps a null argument for a default and then builds a fresh instance from it, so the caller's
 * object is not the one stored. Unit conversion factors and gravity are shared static values.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace FensaRo.Models.Calculators
{
    public class BaseCalculator
    {
        #region Properties
        public AircraftModel plane { get; private set; }
        public AirportModel airport { get; private set; }
        public ScenarioModel scenario { get; private set; }
        public bool IgnoreWindSpeed { get; set; }
        #endregion

        #region Constructors
        public BaseCalculator()
        {
            plane = new AircraftModel();
            airport = new AirportModel();
            scenario = new ScenarioModel();
        }

        /// <summary>
        /// Defaults are created first by this(), then each Load call replaces them; a null argument
        /// leaves that model at its default.
        /// </summary>
        public BaseCalculator(ScenarioModel scenarioModel, AirportModel airportModel, AircraftModel aircraftModel) : this()
        {
            LoadScenarioModel(scenarioModel);
            LoadAirportModel(airportModel);
            LoadAircraftModel(aircraftModel);
        }
        #endregion


        #region Static Fields
        public static double AirDensity_StandardConditions = 0.0765; // Lb/Ft3
        public static double ConversionFactor_KNToFtPerSecond = 1.68781;
        public static double GravitationalConstant = 32.174;
        public static double ConversionFactor_FeetToMeters = 0.3048;
        public static double ConversionFactor_MetersToFeet = 3.28084;
        public static double ConversionFactor_MillibarsToInMg = 0.02953;
        #endregion

        #region Methods
        public void LoadAircraftModel(AircraftModel model)
        {
            if (model == null)
            {
                model = new AircraftModel();
            }

            plane = new AircraftModel(model);
        }

        public void LoadScenarioModel(ScenarioModel model)
        {
            if (model == null)
            {
                model = new ScenarioModel();
            }

            scenario = new ScenarioModel(model);
        }

        public void LoadAirportModel(AirportModel model)
        {
            if (model == null)
            {
                model = new AirportModel();
            }

            airport = new AirportModel(model);
        }

        /// <summary>
        /// Scales the glide ratio by 2/(n + 1/n): n = 1 keeps it unchanged, while n = 2 gives
        /// 2/2.5, so 0.8 of it.
        /// </summary>
        public double GlideRatio(double LoadFactorForTurn, double PlaneGlideRatio)
        {
            return (2 / (LoadFactorForTurn + (1 / LoadFactorForTurn)) * PlaneGlideRatio);
        }

        /// <summary>
        /// Load factor is 1/cos(bank): 0° gives 1 and 60° gives 2, and values near 90° grow without
        /// bound.
        /// </summary>
        public double GLoadFactorForBank(double BankAngle_Degrees)
        {
            return (1 / Math.Cos(MiscCalculator.DegreesToRadians(BankAngle_Degrees)));
        }

        /// <summary>
        /// Computes V²/(g·√(n²−1)) with the speed exactly as passed; for example, 100 and n = 2
        /// give 10000/(32.174·1.732) ≈ 179.4. With n = 1 the denominator is zero and the result is
        /// positive infinity.
        /// </summary>
        public double RadiusOfTurn_Ft(double TrueAirSpeed_kn, double LoadFactorForTurn)
        {
            // Returns Feet
            return Math.Pow(TrueAirSpeed_kn, 2) / (GravitationalConstant * Math.Sqrt(Math.Pow(LoadFactorForTurn, 2) - 1));
        }
        #endregion
    }
}
