/*
 * Declares asynchronous lookups for the aircraft list, METAR weather and airport data, both keyed
 * by an ICAO identifier, and update information.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FensaRo.Models.DTO;
using FensaRo.Shared.DTOs;

namespace FensaRo.Data.Interfaces
{
    public interface IPelteTraDataService
    {
        Task<List<Aircraft>> GetAircraft();

        Task<Metar> GetMetarByICAOID(string ICAOId);

        Task<Airport> GetAirportByICAOId(string ICAOId);

        Task<UpdateInformation> GetUpdateInformation();
    }
}
