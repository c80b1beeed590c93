/*
 * Tests the MainViewModel's calculation, the flight, aircraft, weather and heading calculators,
 * reset, and two views under headless Avalonia. WithInputs builds a view model with every input
 * filled and no data service, and the other test files reuse it. Calculate awaits the calculate
 * command's task, so results are in place when it returns, and Values reads the points of one
 * chart series.
 */
using System.Collections.ObjectModel;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.Input;
using LiveChartsCore.Defaults;
using FensaRo.Models;
using FensaRo.Models.Calculators;
using FensaRo.Models.Enums;
using FensaRo.Shared.DTOs;
using FensaRo.ViewModels;
using FensaRo.Views;

namespace FensaRo.Tests;

public class CalculationTests
{
    /// <summary>
    /// A complete set of inputs: a PA-28-181 climbing out from Livermore's runway 25R into a
    /// 10 kt headwind.
    /// </summary>
    public static MainViewModel WithInputs()
    {
        // The disclaimer is accepted here because CanExportKMLFile also depends on it, and the
        // first test checks that method.
        var viewModel = new MainViewModel { AcceptedDisclaimer = true };
        viewModel.SelectedAircraft = new Aircraft { Make = "Piper", Model = "PA-28-181 Archer", Vs = 50, Vx = 64, Vy = 76, BestGlideSpeed = 76, GlideRatio = 9.6, WingAspectRatio = 7.4 };
        viewModel.PlaneVM.VyClimbRate = 700;
        viewModel.PlaneVM.TakeoffRoll = 1000;
        viewModel.RunwayVM.LoadModel(new Airport { Elevation_ft = 400 }, new Runway { Heading = 247, TrueHeading = 260, Length_ft = 5253, Latitude_Start = 37.694693, Longitude_Start = -121.81169, Latitude_End = 37.692194, Longitude_End = -121.829611 });
        viewModel.RunwayVM.LoadModel(new Metar { Wdir = 250, Wspd = 10, RawOb = "KLVK" });
        // Set after the METAR load, since LoadModel(Metar) also sets density altitude (see
        // Weather_PressureAndDensityAltitude), and this METAR carries no pressure or temperature.
        viewModel.RunwayVM.DensityAltInFt = 660;
        viewModel.EnvVM.ClimbIndicatedAirspeedInKt = 76;
        viewModel.EnvVM.ActClimbRateInFTPerMin = 700;
        viewModel.EnvVM.PowerLossAltFtAGL = 1000;
        return viewModel;
    }

    /// <summary>
    /// The cast to IAsyncRelayCommand lets the test await the whole run instead of firing Execute
    /// and returning at once.
    /// </summary>
    public static Task Calculate(MainViewModel viewModel) => ((IAsyncRelayCommand)viewModel.CalculateCommand).ExecuteAsync(null);

    /// <summary>
    /// This cast throws if a series holds its points in any other collection type.
    /// </summary>
    private static ObservableCollection<ObservablePoint> Values(MainViewModel viewModel, int series) => (ObservableCollection<ObservablePoint>)viewModel.Series[series].Values!;

    [Fact]
    public async Task Calculate_FillsChartAndBothResults()
    {
        var viewModel = WithInputs();
        // Before any calculation, export is refused even with the disclaimer accepted.
        Assert.False(viewModel.CanExportKMLFile());

        await Calculate(viewModel);

        Assert.False(viewModel.ShowErrorMessage);
        // Series 0 runs along the runway from 0 to its 5253 ft length.
        Assert.Equal(new[] { 0.0, 5253.0 }, Values(viewModel, 0).Select(p => p.X!.Value));
        Assert.NotEmpty(Values(viewModel, 1));
        Assert.NotEmpty(Values(viewModel, 2));
        var withWind = viewModel.FlightCompareModel.WithWindCalculations;
        var noWind = viewModel.FlightCompareModel.NoWindCalculations;
        // 210 degrees is the scenario's default primary turn, restored by ResetFlight in the reset
        // test.
        Assert.Equal((210, 210), (withWind.PrimaryTurn_Degrees, noWind.PrimaryTurn_Degrees));
        // The headwind shortens the climb-out over the ground.
        Assert.True(withWind.Climbout_DistanceOffRunwayEnd_Ft < noWind.Climbout_DistanceOffRunwayEnd_Ft);
        Assert.Equal(1000, viewModel.OtherCalcModel.Other_AltitudeAtPowerFailure_Ft);
        // 65 kt is 1.3 times the aircraft's 50 kt Vs.
        Assert.Equal(65, viewModel.OtherCalcModel.Other_Aircraft_VRef);
        Assert.True(viewModel.CanExportKMLFile());
    }

    [Fact]
    public async Task Calculate_WithMissingParameter_ShowsMessage()
    {
        var viewModel = WithInputs();
        await Calculate(viewModel);
        // Zeroing one input after a good run shows that a failed run clears the earlier chart and
        // withdraws export.
        viewModel.EnvVM.PowerLossAltFtAGL = 0;

        await Calculate(viewModel);

        Assert.True(viewModel.ShowErrorMessage);
        Assert.Equal("One or more parameters is missing", viewModel.ErrorMessage);
        Assert.Empty(Values(viewModel, 0));
        Assert.False(viewModel.CanExportKMLFile());
    }

    [Fact]
    public async Task Calculate_WithNoSolution_ReplacesShownResults()
    {
        var viewModel = WithInputs();
        await Calculate(viewModel);
        var changed = new List<string?>();
        // Subscribed after the first run, so only notifications from the failing run are counted.
        viewModel.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
        // A primary turn of 0 degrees leaves no turn to glide back from, and the calculation fails.
        viewModel.EnvVM.PrimaryTurnAngle = 0;

        await Calculate(viewModel);

        Assert.Equal("Unable to calculate a solution", viewModel.ErrorMessage);
        Assert.Contains(nameof(MainViewModel.FlightCompareModel), changed);
        Assert.Contains(nameof(MainViewModel.OtherCalcModel), changed);
        // The failed run replaces the shown results instead of keeping the earlier 210-degree
        // turn.
        Assert.Equal(0, viewModel.FlightCompareModel.WithWindCalculations.PrimaryTurn_Degrees);
    }

    /// <summary>
    /// Still air, and density altitude -750 ft so that the mean climb height is sea level, where
    /// true airspeed equals indicated airspeed.
    /// </summary>
    [Fact]
    public void FlightPath_FollowsEventsFromClimbOutToLanding()
    {
        var airport = new AirportModel { RunwayLengthInFeet = 5000, RunwayHeading = 90, TrueRunwayHeading = 90, DensityAltInFt = -750 };
        var scenario = new ScenarioModel { PowerLossAltFtAGL = 1500, ClimbIndicatedAirspeedInKt = 70, ActClimbRateInFTPerMin = 700, BankAngleFirstTurnInDeg = 30 };
        var plane = new AircraftModel { Vs1 = 50, Vx = 60, Vy = 75, VyClimbRate = 700, TakeoffRoll = 1000, VBestGlide = 70, BestGlideRatio = 9 };

        var points = new FlightCalculator(scenario, airport, plane).CalculateFlightPath().Points;

        // Every FlightEvents value occurs in the path, and the next assertion requires that they
        // appear in the enum's declared order.
        Assert.Equal(Enum.GetValues<FlightEvents>(), points.Select(p => p.Label).Distinct());
        Assert.Equal(points.Select(p => p.Label).Order(), points.Select(p => p.Label));
        Assert.Equal(7, points.Count(p => p.Label == FlightEvents.PrimaryTurn));

        // 1500 ft at 700 ft/min takes 128.57 s; 70 kt is 118.146 ft/s; the roll adds 1000 ft.
        var climbOut = points.Single(p => p.Label == FlightEvents.ClimbToPowerFailure);
        Assert.Equal((16190.2, 0, 1500), (Math.Round(climbOut.X, 1), climbOut.Y, climbOut.Z));

        // The turn back ends on the centreline; from there the glide runs straight in at 9:1.
        var turnBackEnd = points.Last(p => p.Label == FlightEvents.TurnBack);
        var landing = points.Last();
        // Y is the sideways offset from the centreline and Z the height above the field.
        Assert.Equal(0, turnBackEnd.Y, 6);
        Assert.True(turnBackEnd.Z > 0);
        Assert.Equal(turnBackEnd.X - 9 * turnBackEnd.Z, landing.X, 6);
        Assert.Equal((0, 0), (Math.Round(landing.Y, 6), landing.Z));
    }

    [Fact]
    public void AlternateGlide_OfferedWhileVyAtOrBelowBestGlide()
    {
        var plane = new AircraftModel { BestGlideRatio = 9.6, WingAspectRatio = 7.4, VBestGlide = 76, Vy = 76 };
        // The alternate glide option is offered because Vy (76) does not exceed best glide speed
        // (76).
        Assert.True(plane.ShowAlterGlideOpt);

        plane.AlterGlideSpeed = 76;
        // At best glide speed, the alternate ratio equals the 9.6 best glide ratio; flying slower,
        // at 70 kt, lowers it to 9.47.
        Assert.Equal(9.6, plane.AlterGlideRatio);
        plane.AlterGlideSpeed = 70;
        Assert.Equal(9.47, plane.AlterGlideRatio);

        plane.UseAlterGlideOpt = true;
        // Raising Vy above best glide speed hides the option and also clears the choice to use it.
        plane.Vy = 80;
        Assert.False(plane.ShowAlterGlideOpt);
        Assert.False(plane.UseAlterGlideOpt);
    }

    [Fact]
    public void Weather_PressureAndDensityAltitude()
    {
        // 1016.6 hPa rounds to 30.02 inHg, 100 ft below standard.
        Assert.Equal(300, WeatherCalculator.CalculatePressureAltitude_Millibars(1016.6, 400));
        // At 300 ft the ISA step is still 15 C; 18 C is 3 C warmer, and 3 × 120 ft gives 360 ft,
        // so 300 + 360 = 660.
        Assert.Equal(660, WeatherCalculator.CalculateDensityAltitude(300, 18));
        // ISA steps per whole thousand feet: 9 C at 3000 ft.
        Assert.Equal(4920, WeatherCalculator.CalculateDensityAltitude(3000, 25));
        // In Fahrenheit the step is 3.5 F per thousand feet from 59 F: 59 − 3 × 3.5 = 48.5.
        Assert.Equal(48.5, WeatherCalculator.FindISAStandardTemperature_Fahrenheit(3000));

        // A METAR loaded into the airport gives its density altitude from the field elevation.
        var airport = new AirportModel { FieldElevationInFt = 400 };
        airport.LoadModel(new Metar { Altim = 1016.6, Temp = 18 });
        Assert.Equal(660, airport.DensityAltInFt);
    }

    [Fact]
    public void NormalizeHeading_GivesRunwayNumber()
    {
        // Runway numbers, then headings in degrees, one of them past a full turn.
        Assert.Equal(new uint[] { 27, 5, 27, 1, 36 }, new uint[] { 27, 5, 275, 370, 360 }.Select(MiscCalculator.NormalizeHeading));
    }

    [Fact]
    public async Task Reset_ClearsInputs_AndReloadsSelectedAircraft()
    {
        var viewModel = WithInputs();
        viewModel.PlaneVM.Vs1 = 55;
        viewModel.EnvVM.PilotReactionDelay = 9;

        // Vs1 and PilotReactionDelay are changed away from their loaded values first, so the
        // asserts show that the reset restores them.
        await viewModel.ResetFlight();

        Assert.Equal((0, 0, 0), (viewModel.RunwayVM.RunwayLengthInFeet, viewModel.RunwayVM.WindSpeedInKnots, viewModel.RunwayVM.DensityAltInFt));
        // Scenario defaults after reset: no power loss altitude, a 5 s reaction delay and a 210
        // degree primary turn.
        Assert.Equal((0, 5, 210), (viewModel.EnvVM.PowerLossAltFtAGL, viewModel.EnvVM.PilotReactionDelay, viewModel.EnvVM.PrimaryTurnAngle));
        // Speeds are reloaded from the still selected aircraft (Vs 50, best glide 76), while the
        // climb rate entered by hand goes back to 0.
        Assert.Equal((50, 76, 0), (viewModel.PlaneVM.Vs1, viewModel.PlaneVM.VBestGlide, viewModel.PlaneVM.VyClimbRate));
    }

    [AvaloniaFact]
    public void ScenarioView_EditsScenario()
    {
        var scenario = new ScenarioModel();
        var window = new Window { Content = new ScenarioView { DataContext = scenario } };
        window.Show();

        var inputs = window.GetLogicalDescendants().OfType<NumericUpDown>().Distinct().ToList();
        var sliders = window.GetLogicalDescendants().OfType<Slider>().Distinct().ToList();
        // Values 11 to 14 go to the NumericUpDowns in the view's logical order, so the assert
        // below depends on that order matching the four scenario fields.
        for (var i = 0; i < inputs.Count; i++) inputs[i].Value = 11 + i;
        // The sliders are likewise taken in order: primary turn, first-turn bank, then turn-back
        // bank.
        sliders[0].Value = 200;
        sliders[1].Value = 40;
        sliders[2].Value = 45;

        Assert.Equal((11, 12, 13, 14), (scenario.ClimbIndicatedAirspeedInKt, scenario.ActClimbRateInFTPerMin, scenario.PowerLossAltFtAGL, scenario.PilotReactionDelay));
        Assert.Equal((200, 40, 45), (scenario.PrimaryTurnAngle, scenario.BankAngleFirstTurnInDeg, scenario.BankAngleForTurnBackToRunwayInDegrees));
    }

    [AvaloniaFact]
    public async Task ResultViews_ShowCalculation()
    {
        var viewModel = WithInputs();
        var window = new MainWindow { DataContext = viewModel };
        window.Show();

        await Calculate(viewModel);

        viewModel.SelectedViewTab = 1;
        // RunJobs lets the dispatcher build the newly selected tab before the tree is searched for
        // its view.
        Dispatcher.UIThread.RunJobs();
        var flightPicture = window.GetLogicalDescendants().OfType<FlightPictureDataView>().Distinct().Single();
        Assert.Contains(viewModel.FlightCompareModel.NoWindCalculations.Glideback_TouchdownPoint, flightPicture.GetLogicalDescendants().OfType<TextBlock>().Select(t => t.Text));

        viewModel.SelectedViewTab = 2;
        Dispatcher.UIThread.RunJobs();
        var otherCalculations = window.GetLogicalDescendants().OfType<OtherCalculationsView>().Distinct().Single();
        // The other-calculations view shows the primary turn radius rounded to whole feet, hence
        // the "0" format.
        Assert.Contains(viewModel.OtherCalcModel.Other_PrimaryTurn_Radius_Ft.ToString("0"), otherCalculations.GetLogicalDescendants().OfType<TextBlock>().Select(t => t.Text));
    }
}
