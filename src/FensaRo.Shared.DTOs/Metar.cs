/*
 * Holds one observation's typed fields beside its raw text; nothing is parsed or validated here.
 */
namespace FensaRo.Shared.DTOs
{
    public class Metar
    {
        public string IcaoId { get; set; }
        public int Wspd { get; set; }
        public int Wdir { get; set; }
        public double Altim { get; set; }
        public double Temp { get; set; }
        public string RawOb { get; set; }
    }
}
