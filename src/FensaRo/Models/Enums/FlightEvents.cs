/*
 * Lists flight events, whose declaration order sets their values from StartingPoint 0 through
 * Landing 8.
 */
namespace FensaRo.Models.Enums
{
    public enum FlightEvents 
    {
        StartingPoint,
        Rollout,
        ClimbToPowerFailure,
        PilotDelay,
        PrimaryTurn,
        Glide,
        TurnBack,
        Alignment,
        Landing
    }
}
