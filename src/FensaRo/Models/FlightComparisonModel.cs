/*
 * Pairs the results computed with wind and without wind as observable properties, both created
 * empty so neither is null after construction.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;

namespace FensaRo.Models
{
    public partial class FlightComparisonModel : ObservableObject
    {
        [ObservableProperty]
        private FlightCalculationsModel withWindCalculations;

        [ObservableProperty]
        private FlightCalculationsModel noWindCalculations;

        public FlightComparisonModel()
        {
            withWindCalculations = new FlightCalculationsModel();
            noWindCalculations = new FlightCalculationsModel();
        }
    }
}
