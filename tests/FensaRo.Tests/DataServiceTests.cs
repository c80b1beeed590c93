/*
 * Runs MainViewModel over the real PelteTraDataService against the data server that ServerFixture
 * starts, covering the aircraft list, ICAO lookup and runway choice, and also checks
 * VersionComparer. The "server" collection shares one fixture across these tests and FileTests.
 */
using FensaRo.Helpers;
using FensaRo.ViewModels;

namespace FensaRo.Tests;

/// <summary>
/// MainViewModel over the real PelteTraDataService, talking to the stand-in data server.
/// </summary>
[Collection("server")]
public class DataServiceTests
{
    private readonly MainViewModel viewModel;

    public DataServiceTests(ServerFixture server)
    {
        // xUnit builds a new class instance for each test, so each test gets a fresh view model
        // whose aircraft list is already loaded.
        this.viewModel = server.CreateViewModel();
    }

    [Fact]
    public void AircraftList_StartsWithMyOwn_ThenSorted_AndPickingOneFillsInputs()
    {
        var names = this.viewModel.Aircraft.Select(a => a.ToString()).ToList();
        // The first entry, compared exactly including its trailing space, is the own-aircraft
        // entry; the rest must already be in ToString order.
        Assert.Equal("My Own ", names[0]);
        Assert.Equal(names.Skip(1).Order(), names.Skip(1));
        // That first entry starts out selected.
        Assert.Same(this.viewModel.Aircraft[0], this.viewModel.SelectedAircraft);

        this.viewModel.SelectedAircraft = this.viewModel.Aircraft.Single(a => a.Model == "PA-28-181 Archer");

        var plane = this.viewModel.PlaneVM;
        // Picking an aircraft copies its Vs, Vx, Vy, best glide speed, glide ratio and aspect
        // ratio into the plane inputs.
        Assert.Equal((50, 64, 76, 76, 9.6, 7.4), (plane.Vs1, plane.Vx, plane.Vy, plane.VBestGlide, plane.BestGlideRatio, plane.WingAspectRatio));
        Assert.True(plane.ShowAlterGlideOpt);
    }

    [Fact]
    public async Task Lookup_FillsRunwaysAndWeather()
    {
        // With ICAOLookup still empty, lookup is refused.
        Assert.False(await this.viewModel.canlookupICAOCode());

        this.viewModel.ICAOLookup = "KLVK";
        Assert.True(await this.viewModel.canlookupICAOCode());
        await this.viewModel.lookupICAOCode();

        var airport = this.viewModel.RunwayVM;
        Assert.False(this.viewModel.ShowAirportNotFound);
        // The airport lookup lists both ends of each runway.
        Assert.Equal(new[] { "07L", "25R", "07R", "25L" }, this.viewModel.AvailableRunways.Select(r => r.Number));
        Assert.Equal((250, 10, 400), (airport.WindHeading, airport.WindSpeedInKnots, airport.FieldElevationInFt));
        Assert.StartsWith("KLVK 131753Z 25010KT", airport.RawObservation);
        // 1016.6 hPa is 30.02 inHg: pressure altitude 300 ft, where ISA is 15 C; 18 C adds 360 ft.
        Assert.Equal(660, airport.DensityAltInFt);
    }

    [Fact]
    public async Task Lookup_UnknownCode_ShowsNotFound_AndClearsEarlierAirport()
    {
        this.viewModel.ICAOLookup = "KOSH";
        await this.viewModel.lookupICAOCode();
        // A runway is picked first so the failed lookup below must also clear runway fields.
        this.viewModel.SelectedRunway = this.viewModel.AvailableRunways[0];

        this.viewModel.ICAOLookup = "ZZZZ";
        await this.viewModel.lookupICAOCode();

        Assert.True(this.viewModel.ShowAirportNotFound);
        Assert.Empty(this.viewModel.AvailableRunways);
        // The raw observation goes back to an empty string, not null.
        Assert.Equal((0, 0, ""), (this.viewModel.RunwayVM.RunwayLengthInFeet, this.viewModel.RunwayVM.WindSpeedInKnots, this.viewModel.RunwayVM.RawObservation));
    }

    [Fact]
    public async Task RunwayPick_FillsRunwayInputs()
    {
        this.viewModel.ICAOLookup = "KLVK";
        await this.viewModel.lookupICAOCode();

        this.viewModel.SelectedRunway = this.viewModel.AvailableRunways.Single(r => r.Number == "25R");

        var airport = this.viewModel.RunwayVM;
        Assert.Equal((247, 260, 5253), (airport.RunwayHeading, airport.TrueRunwayHeading, airport.RunwayLengthInFeet));
        Assert.Equal((37.694693, -121.81169, 37.692194, -121.829611), (airport.LatitudeStart, airport.LongitudeStart, airport.LatitudeEnd, airport.LongitudeEnd));
    }

    [Theory]
    [InlineData("1.2.3", "1.10.0", true)]
    [InlineData("1.2.3", "1.2.3", false)]
    [InlineData("2.0.0", "1.9.9", false)]
    [InlineData("1.2.3", "1.2.4.0", true)]
    public void VersionComparer_ComparesPartsAsNumbers(string current, string offered, bool newer)
    {
        Assert.Equal(newer, VersionComparer.IsUpdateAvailable(current, offered));
    }
}
