/*
 * Fetches update information, aircraft, METARs and airports as JSON from one server address given
 * at construction, deserializing property names case-insensitively. Each call catches every
 * exception and falls back instead: a version of "0.0.0", a list holding only the placeholder
 * aircraft, or null. Failures therefore reach callers only as these default results.
 */
using FensaRo.Data.Interfaces;
using FensaRo.Models.DTO;
using System.Net;
using System.Text.Json;
using FensaRo.Shared.DTOs;

namespace FensaRo.Data.Services;

public class PelteTraDataService : IPelteTraDataService
{
    /// <summary>
    /// This client is shared by every call except GetUpdateInformation, which creates its own.
    /// </summary>
    HttpClient client;

    JsonSerializerOptions options;

    /// <summary>
    /// Every request goes to this address, taken from the settings.
    /// </summary>
    string baseAddress;

    public PelteTraDataService(string baseAddress)
    {
        this.baseAddress = baseAddress;
        client = new HttpClient();
        options = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true
        };
    }
    /// <summary>
    /// When this fallback of 0.0.0 is passed to VersionComparer.IsUpdateAvailable as the new
    /// version, no update is reported for any current version whose parts are not negative.
    /// </summary>
    public async Task<UpdateInformation> GetUpdateInformation()
    {
        string url = $"{baseAddress}/files/UpdateInformation.json";

        try
        {
            using HttpClient client = new();
            JsonSerializerOptions options = new()
            {
                PropertyNameCaseInsensitive = true
            };

            HttpResponseMessage response = await client.GetAsync(url);

            // Any status other than 200, including other 2xx codes, is treated as a failure and
            // lands in the catch below.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception($"Error Retrieving Metar: {response.StatusCode}");
            }

            var content = await response.Content.ReadAsStringAsync();
            // A JSON body of null deserializes to null and is returned as is, not replaced by the
            // fallback.
            return JsonSerializer.Deserialize<UpdateInformation>(content, options);
        }
        catch (Exception ex)
        {
        }

        return new UpdateInformation { Version = "0.0.0" };
    }

    public async Task<List<Aircraft>> GetAircraft()
    {
        var aircraft = new List<Aircraft>();
        // The placeholder entry always comes first, so the list is never empty, even when the
        // request fails.
        aircraft.Add(new Aircraft { Make = "My Own" });
        try
        {
            string Url = $"{baseAddress}/api/Aircraft/All";

            HttpResponseMessage response = await client.GetAsync(Url);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception($"Error Retrieving Metar: {response.StatusCode}");
            }

            var content = await response.Content.ReadAsStringAsync();
            var ac = JsonSerializer.Deserialize<IEnumerable<Aircraft>>(content, options);
            // If the body deserializes to null, Count() throws, and the catch returns just the
            // placeholder.
            if (ac.Count() > 0)
            {

                // Server aircraft are sorted by their ToString text and placed after the
                // placeholder.
                aircraft.AddRange(ac.OrderBy(x => x.ToString()));
            }
        }
        catch (Exception ex)
        {
        }
        return aircraft;
    }

    public async Task<Metar?> GetMetarByICAOID(string ICAOId)
    {
        Metar? metar = null;
        try
        {
            string Url = $"{baseAddress}/api/Airports/{ICAOId}/LatestMetar";

            HttpResponseMessage response = await client.GetAsync(Url);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception($"Error Retrieving Metar: {response.StatusCode}");
            }

            var content = await response.Content.ReadAsStringAsync();

            metar = JsonSerializer.Deserialize<Metar>(content, options);
        }
        catch (Exception ex)
        {
        }
        // Null means either that no METAR came back or that the call failed.
        return metar;
    }

    public async Task<Airport> GetAirportByICAOId(string ICAOId)
    {
        // Although the return type is non-nullable Airport, null reaches the caller whenever the
        // request or parsing fails.
        Airport? airport = null;

        try
        {
            string Url = $"{baseAddress}/api/Airports/Search?Identifier={ICAOId}";
            HttpResponseMessage response = await client.GetAsync(Url);

            if (response.StatusCode != HttpStatusCode.OK)
            {
                throw new Exception($"Error Retrieving Airport: {response.StatusCode}");
            }

            var content = await response.Content.ReadAsStringAsync();

            airport = JsonSerializer.Deserialize<Airport>(content, options);
        }
        catch (Exception ex)
        {
        }
        return airport;
    }


}
