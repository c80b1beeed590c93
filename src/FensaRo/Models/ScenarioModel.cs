/*
 * Holds the scenario inputs for a calculation as observable properties generated from the private
 * fields. Range attributes on four of them feed data-error notification. The parameterless
 * constructor applies defaults through ResetModel. The copy constructor runs those defaults before
 * LoadModel overwrites all seven values, so a copy matches its source value for value.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using FensaRo.Models.BaseModels;

namespace FensaRo.Models
{
    public partial class ScenarioModel : ValidationBase
    {
        [ObservableProperty]
        [NotifyDataErrorInfo]
        [Range(1, 9000, ErrorMessage = "Value must be between 1 and 9000")]
        private int powerLossAltFtAGL;

        [ObservableProperty]
        [NotifyDataErrorInfo]
        [Range(1, 250, ErrorMessage = "Value must be between 1 and 250")]
        private int climbIndicatedAirspeedInKt;

        [ObservableProperty]
        [NotifyDataErrorInfo]
        [Range(1, 50, ErrorMessage = "Value must be between 1 and 50")]
        private int pilotReactionDelay;

        /// <summary>
        /// This field has no Range attribute, so any int is accepted here, and the same holds for
        /// the other two angle fields.
        /// </summary>
        [ObservableProperty]
        private int bankAngleFirstTurnInDeg;

        [ObservableProperty]
        [NotifyDataErrorInfo]
        [Range(1, 2000, ErrorMessage = "Value must be between 1 and 2000")]
        private int actClimbRateInFTPerMin;

        [ObservableProperty]
        private int bankAngleForTurnBackToRunwayInDegrees;

        [ObservableProperty]
        private int primaryTurnAngle;

        #region Constructors
        public ScenarioModel()
        {
            ResetModel();
        }

        public ScenarioModel(ScenarioModel scenario) : this()
        {
            LoadModel(scenario);
        }
        #endregion

        #region Method
        /// <summary>
        /// Assigns through the generated properties rather than the fields, so the setters' change
        /// notification and validation run for each copied value.
        /// </summary>
        public void LoadModel(ScenarioModel model)
        {
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            // Copy fields from the provided model
            this.PowerLossAltFtAGL = model.PowerLossAltFtAGL;
            this.ClimbIndicatedAirspeedInKt = model.ClimbIndicatedAirspeedInKt;
            this.PilotReactionDelay = model.PilotReactionDelay;
            this.BankAngleFirstTurnInDeg = model.BankAngleFirstTurnInDeg;
            this.BankAngleForTurnBackToRunwayInDegrees = model.BankAngleForTurnBackToRunwayInDegrees;
            this.PrimaryTurnAngle = model.PrimaryTurnAngle;
            this.ActClimbRateInFTPerMin = model.ActClimbRateInFTPerMin;
        }

        /// <summary>
        /// Defaults are 5 for reaction delay, 35° for both bank angles and 210 for the primary
        /// turn, and the other three start at 0.
        /// </summary>
        public void ResetModel()
        {
            this.PowerLossAltFtAGL = 0;
            this.ClimbIndicatedAirspeedInKt = 0;
            this.PilotReactionDelay = 5;
            this.BankAngleFirstTurnInDeg = 35;
            this.BankAngleForTurnBackToRunwayInDegrees = 35;
            this.PrimaryTurnAngle = 210;
            this.ActClimbRateInFTPerMin = 0;
        }
        #endregion
    }
}
