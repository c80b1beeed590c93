/*
 * Bundles the aircraft, scenario and airport models of one stored flight.
 */
namespace FensaRo.Models
{
    public class SavedFlight
    {
        public AircraftModel Aircraft { get; set; }
        public ScenarioModel Scenario { get; set; }
        public AirportModel Airport { get; set; }
    }
}
