// Stand-in for FensaRo's data service: serves aircraft, airports with their runways, METARs and
// the update information from the JSON files in data/, at the paths PelteTraDataService calls.
// Start it with --urls http://127.0.0.1:PORT and point the app's DataService__BaseAddress at it.
using System.Text.Json;
using FensaRo.Shared.DTOs;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

var dataFolder = Path.Combine(AppContext.BaseDirectory, "data");
var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
List<T> Read<T>(string file) => JsonSerializer.Deserialize<List<T>>(File.ReadAllText(Path.Combine(dataFolder, file)), options)!;

var aircraft = Read<Aircraft>("aircraft.json");
var airports = Read<Airport>("airports.json");
var metars = Read<Metar>("metars.json");

app.MapGet("/api/Aircraft/All", () => aircraft);

app.MapGet("/api/Airports/Search", (string identifier) =>
    airports.FirstOrDefault(a => string.Equals(a.Identifier, identifier, StringComparison.OrdinalIgnoreCase)) is { } airport
        ? Results.Ok(airport)
        : Results.NotFound());

app.MapGet("/api/Airports/{id}/LatestMetar", (string id) =>
    metars.FirstOrDefault(m => string.Equals(m.IcaoId, id, StringComparison.OrdinalIgnoreCase)) is { } metar
        ? Results.Ok(metar)
        : Results.NotFound());

app.MapGet("/files/UpdateInformation.json", () => Results.File(Path.Combine(dataFolder, "UpdateInformation.json"), "application/json"));

app.Run();
