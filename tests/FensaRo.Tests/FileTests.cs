/*
 * Checks the two file outputs of MainViewModel: the KML export, after a lookup against the shared
 * data server and a calculation, and the SavedFlight JSON round trip into a new view model.
 */
using System.Text.Json;
using System.Xml.Linq;
using FensaRo.Models;
using FensaRo.ViewModels;

namespace FensaRo.Tests;

[Collection("server")]
public class FileTests
{
    private readonly ServerFixture server;

    public FileTests(ServerFixture server)
    {
        this.server = server;
    }

    [Fact]
    public async Task ExportKML_WritesBothPathsAtTheRunway()
    {
        var viewModel = this.server.CreateViewModel();
        // Export needs the accepted disclaimer as well as a calculation.
        viewModel.AcceptedDisclaimer = true;
        viewModel.ICAOLookup = "KLVK";
        await viewModel.lookupICAOCode();
        viewModel.SelectedRunway = viewModel.AvailableRunways.Single(r => r.Number == "25R");
        viewModel.SelectedAircraft = viewModel.Aircraft.Single(a => a.Model == "PA-28-181 Archer");
        viewModel.PlaneVM.VyClimbRate = 700;
        viewModel.PlaneVM.TakeoffRoll = 1000;
        // Copies the scenario inputs from WithInputs, so only the airport and aircraft come from
        // the server.
        viewModel.EnvVM.LoadModel(CalculationTests.WithInputs().EnvVM);
        await CalculationTests.Calculate(viewModel);
        Assert.True(viewModel.CanExportKMLFile());
        // A GUID name keeps concurrent or repeated runs from sharing one file.
        var path = Path.Combine(Path.GetTempPath(), $"fensaro-{Guid.NewGuid()}.kml");

        await viewModel.ExportKMLFile(path);

        XNamespace kml = "http://www.opengis.net/kml/2.2";
        var document = XDocument.Load(path).Root!.Element(kml + "Document")!;
        // Deleted right after loading, before the asserts, so a failing assert leaves no file
        // behind.
        File.Delete(path);
        Assert.Equal("KLVK Runway 25R", document.Element(kml + "name")!.Value);
        // Nine styles at document level, and nine placemarks in each of the two folders.
        Assert.Equal(9, document.Elements(kml + "Style").Count());
        var folders = document.Elements(kml + "Folder").ToList();
        Assert.Equal(new[] { "With wind", "No wind" }, folders.Select(f => f.Element(kml + "name")!.Value));
        Assert.All(folders, f => Assert.Equal(9, f.Elements(kml + "Placemark").Count()));

        // Each coordinate is written as longitude,latitude,altitude, so c[0] is longitude, c[1]
        // latitude and c[2] metres.
        var coordinates = folders.Descendants(kml + "coordinates").SelectMany(c => c.Value.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Select(c => c.Split(',').Select(double.Parse).ToArray()).ToList();
        Assert.NotEmpty(coordinates);
        // Within a tenth of a degree of the runway, and at or above the field's 400 ft (121.92 m).
        Assert.All(coordinates, c => Assert.True(Math.Abs(c[0] + 121.81169) < 0.1 && Math.Abs(c[1] - 37.694693) < 0.1 && c[2] >= 121.9, string.Join(",", c)));
    }

    [Fact]
    public void SavedFlight_LoadsIntoNewViewModel()
    {
        var saved = CalculationTests.WithInputs();
        // These options are moved off their defaults so the round trip has to carry them.
        saved.PlaneVM.AlterGlideSpeed = 70;
        saved.PlaneVM.UseAlterGlideOpt = true;
        saved.RunwayVM.UseRightPattern = true;
        saved.EnvVM.PrimaryTurnAngle = 220;

        var json = JsonSerializer.Serialize(saved.SaveFlightModel());
        var loaded = new MainViewModel();
        loaded.LoadFlightModel(JsonSerializer.Deserialize<SavedFlight>(json));

        // The raw METAR is shown, not entered, so it is not loaded back.
        saved.RunwayVM.RawObservation = null!;
        saved.RunwayVM.MetarAvailable = false;
        Assert.Equal(JsonSerializer.Serialize(saved.SaveFlightModel()), JsonSerializer.Serialize(loaded.SaveFlightModel()));
        // The 9.47 ratio is recomputed on load from the 70 kt speed, as in
        // AlternateGlide_OfferedWhileVyAtOrBelowBestGlide.
        Assert.Equal((70, true, 9.47), (loaded.PlaneVM.AlterGlideSpeed, loaded.PlaneVM.UseAlterGlideOpt, loaded.PlaneVM.AlterGlideRatio));
    }
}
