/*
 * Plain data holder for an aircraft's figures; no property is validated.
 */
namespace FensaRo.Shared.DTOs
{
    public class Aircraft
    {
        public string Make { get; set; }
        public string Model { get; set; }
        public int Vs { get; set; }
        public int Vx { get; set; }
        public int Vy { get; set; }
        public int BestGlideSpeed { get; set; }
        public double GlideRatio { get; set; }
        public double ClimbRateFactor { get; set; }
        public double WingAspectRatio { get; set; }

        /// <summary>
        /// With Make null and Model "X", the result is " X", because string concatenation treats
        /// null as empty.
        /// </summary>
        public override string ToString()
        {
            return Make + " " + Model;
        }
    }
}
