/*
 * Drives the main screen. The user must accept a disclaimer before calculating. Aircraft and
 * update information come from the data service, and an ICAO lookup fills the airport, METAR and
 * runway models. A FlightCalculator runs twice, with and without wind, and the results go to three
 * chart series and the comparison models. The same two paths can be exported to KML, and the three
 * parameter models can be saved and reloaded. The parameterless constructor builds the sub-models
 * and chart first, then the service constructor starts the aircraft and update loads without
 * awaiting them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Avalonia.Platform;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using LiveChartsCore;
using LiveChartsCore.Defaults;
using LiveChartsCore.SkiaSharpView;
using LiveChartsCore.SkiaSharpView.Painting;
using Microsoft.FeatureManagement;
using SkiaSharp;
using FensaRo.Data.Interfaces;
using FensaRo.Data.Services;
using FensaRo.Helpers;
using FensaRo.Models;
using FensaRo.Models.Calculators;
using FensaRo.Models.DTO;
using FensaRo.Shared.DTOs;

namespace FensaRo.ViewModels
{
    public partial class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by lookupICAOCode; read when a runway is chosen and to build the KML
        /// description.
        /// </summary>
        private Airport? _selectedAirfield;
        private Aircraft? _selectedAircraft;
        private bool _acceptedDisclaimer;
        private Runway? _selectedRunway;

        [ObservableProperty]
        private int selectedParameterTab;

        [ObservableProperty]
        private int selectedViewTab;

        [ObservableProperty]
        private string disclaimerText;

        [ObservableProperty]
        private string iCAOLookup;

        [ObservableProperty]
        private ObservableCollection<Runway> availableRunways;

        [ObservableProperty]
        private OtherCalculationsModel otherCalcModel;

        [ObservableProperty]
        private FlightComparisonModel flightCompareModel;

        [ObservableProperty]
        private AircraftModel planeVM;

        [ObservableProperty]
        private ScenarioModel envVM;

        [ObservableProperty]
        private AirportModel runwayVM;

        [ObservableProperty]
        private ObservableCollection<Aircraft> aircraft;

        [ObservableProperty]
        private bool showAirportNotFound;

        [ObservableProperty]
        private bool showErrorMessage;

        [ObservableProperty]
        private bool enableKMLExport;

        [ObservableProperty]
        private string errorMessage;

        [ObservableProperty]
        private bool updateAvailable;

        private IPelteTraDataService dataSrv;
        private IFeatureManager? _featMgr;

        /// <summary>
        /// User must accept the disclaimer prior to using the app
        /// </summary>
        public bool AcceptedDisclaimer
        {
            get => _acceptedDisclaimer;
            // CanCalculateTurn reads this flag, so the command must re-query it on every change;
            // withdrawing acceptance also sends both tab selections back to the first tab.
            set
            {
                SetProperty(ref this._acceptedDisclaimer, value);
                this.CalculateCommand.NotifyCanExecuteChanged();

                if (value == false)
                {
                    this.SelectedParameterTab = 0;
                    this.SelectedViewTab = 0;
                }
            }
        }

        public Runway? SelectedRunway
        {
            get => _selectedRunway;
            set
            {
                // OnSelectedRunwayChange runs on every assignment, including null or an unchanged
                // value, and passes both fields on with null-forgiving operators.
                SetProperty(ref _selectedRunway, value);
                OnSelectedRunwayChange();
            }
        }

        public bool CanRunCalculator => _acceptedDisclaimer;

        /// <summary>
        /// Tie this to the calculator button
        /// </summary>
        public IRelayCommand CalculateCommand { get; set; }

        public Aircraft? SelectedAircraft
        {
            get => _selectedAircraft;
            set
            {
                // Only a non-null aircraft is loaded into the aircraft model, and the change
                // notification is raised even when the value is unchanged.
                _selectedAircraft = value;
                if (value != null) this.planeVM.LoadModel(_selectedAircraft!);

                OnPropertyChanged(nameof(SelectedAircraft));
            }
        }

        /// <summary>
        /// initializeChart fills these; positions matter: index 0 is the runway line, 1 the
        /// with-wind path, 2 the no-wind path, and each Values is cast back to
        /// ObservableCollection&lt;ObservablePoint&gt; by index.
        /// </summary>
        public ISeries[] Series { get; set; } = null!;
        public Axis[] XAxes { get; set; } = null!;
        public Axis[] YAxes { get; set; } = null!;

        /// <summary>
        /// Stores the location of the user manual
        /// </summary>
        public string UserManualUri { get; set; }

        /// <summary>
        /// The program's version, read from the assembly when the view model is created, so
        /// CheckForUpdates always has it.
        /// </summary>
        public string Version { get; set; } = Assembly.GetExecutingAssembly().GetName().Version!.ToString(3);

        /// <summary>
        /// CalculateCommand is created before AcceptedDisclaimer is set, because that setter calls
        /// NotifyCanExecuteChanged on it; swapping these two lines would dereference a null
        /// command.
        /// </summary>
        public MainViewModel()
        {
            CalculateCommand = new AsyncRelayCommand(CalculateTurn, CanCalculateTurn);
            AcceptedDisclaimer = false;

            initializeUsercontrols();
            initializeChart();
            LoadDisclaimer();     
        }
        
        /// <summary>
        /// this() runs first, so the sub-models exist before initializeCollections sets
        /// SelectedAircraft, whose setter calls LoadModel on the aircraft model. Both async methods
        /// are started without awaiting, so the constructor returns before the list and update flag
        /// are filled.
        /// </summary>
        public MainViewModel(IPelteTraDataService DataService, IFeatureManager featureManager) : this()
        {
            this.dataSrv = DataService;
            this._featMgr = featureManager;
            initializeCollections();
            CheckForUpdates();
        }

        /// <summary>
        /// Assigns the generated backing fields directly, so no property change is raised for the
        /// new collections themselves; the aircraft are then added one by one. If the service
        /// returns no aircraft, First throws and the unawaited task faults.
        /// </summary>
        private async Task initializeCollections()
        {
            this.availableRunways = new ObservableCollection<Runway>();
            this.aircraft = new ObservableCollection<Aircraft>();

            var aircraft_ = await dataSrv.GetAircraft();

            foreach (var x in aircraft_)
            {
                aircraft.Add(x);
            }
           
            SelectedAircraft = aircraft.First();
        }

        /// <summary>
        /// A null response leaves UpdateAvailable at its default of false; otherwise the assembly
        /// version is compared with the version the service reports.
        /// </summary>
        private async Task CheckForUpdates()
        {
          
                var x = await dataSrv.GetUpdateInformation();

                if (x is not null)
                {
                    UpdateAvailable = VersionComparer.IsUpdateAvailable(Version, x.Version);
                }


          
        }

        private void initializeUsercontrols()
        {
            this.PlaneVM = new AircraftModel();
            this.EnvVM = new ScenarioModel();
            this.RunwayVM = new AirportModel();
            this.OtherCalcModel = new OtherCalculationsModel();
            this.FlightCompareModel = new FlightComparisonModel();

           
        }

        private void LoadDisclaimer()
        {
            try
            {

                var assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

                // Load the text file using AssetLoader
                using var stream = new StreamReader(AssetLoader.Open(new Uri("avares://" + assemblyName + "/Assets/LegalDisclaimer.txt")));
                
                // Read the contents of the text file
                 this.DisclaimerText =  stream.ReadToEnd();
                
            }
            catch (Exception x)
            {
                 
            }
        }

        private void initializeChart()
        {
            // All three series start empty and are filled later by CalculateTurn and UpdateSeries;
            // straight segments and no fill keep each path drawn exactly between its points.
            this.Series = new ISeries[]
            {
                new LineSeries<ObservablePoint>
                {                   
                    Values = new ObservableCollection<ObservablePoint>(),                     
                    Name = "Runway",                   
                    Fill = null,
                    LineSmoothness = 0,
                    IsHoverable = false,
                    
                },
                
                new LineSeries<ObservablePoint>{                   
                    Values = new ObservableCollection<ObservablePoint>(),                     
                    Name = "With Wind",                   
                    Fill = null,
                    LineSmoothness = 0,
                    IsHoverable = false
                    
                },
                new LineSeries<ObservablePoint>{                    
                    Values = new ObservableCollection<ObservablePoint>(),                     
                    Name = "No Wind",                   
                    Fill = null,
                    LineSmoothness = 0,
                    IsHoverable = false
                    
                }
           };

            this.XAxes = new Axis[] {

                new Axis
                {
                    // MinLimit 0 starts the horizontal axis at the runway's start point, where the
                    // runway line begins.
                    Name = "Distance From Starting Point (Ft)",
                    NamePaint = new SolidColorPaint(SKColors.Black),
                    NameTextSize = 12,
                    ShowSeparatorLines= false,
                    MinLimit=0,
                    MinStep=100
                }
            };

            this.YAxes = new Axis[] {

                new Axis            
                {
                    // The vertical axis reaches 100 ft below ground so the runway line at altitude
                    // 0 is not drawn on the chart edge, even though path points below zero are
                    // never plotted.
                    Name = "Altitude (ft AGL)",
                    NamePaint = new SolidColorPaint(SKColors.Black),
                    NameTextSize = 12,
                    ShowSeparatorLines= false,                    
                    MinLimit=-100,
                    MinStep=100
                }
            };
        }

        /// <summary>
        /// Determines whether the calculation can be run
        /// </summary>
        /// <returns></returns>
        private bool CanCalculateTurn()
        {
            return CanRunCalculator;
        }

        /// <summary>
        /// Contains no await, so it completes synchronously; true for any non-empty lookup text.
        /// </summary>
        public async Task<bool> canlookupICAOCode()
        {
            return !string.IsNullOrEmpty(ICAOLookup);     
        }

        public async Task lookupICAOCode()
        {

            // The runway list and runway model are cleared before the query, so a code that finds
            // no airport leaves both empty with ShowAirportNotFound set.
            AvailableRunways.Clear();
            this.runwayVM.ResetModel();

            _selectedAirfield = await dataSrv.GetAirportByICAOId(ICAOLookup);
            ShowAirportNotFound = _selectedAirfield == null;
            
            if (_selectedAirfield != null)
            {
                
              // Without a METAR the elevation and weather are not loaded, but the airport's
              // runways are still listed.
              var metar =   await dataSrv.GetMetarByICAOID(ICAOLookup);

              if (metar != null)
              {
                  this.runwayVM.FieldElevationInFt = _selectedAirfield.Elevation_ft;
                  // The METAR's density altitude is worked out from the elevation set just above.
                  this.runwayVM.LoadModel(metar);
              }
                
              foreach(var x in _selectedAirfield.Runways)
              {
                  AvailableRunways.Add(x);
              }

            }

           

        }

        private void OnSelectedRunwayChange()
        {
            // Loads whatever airport and runway are current; the null-forgiving operators are
            // passed through to the runway model's LoadModel.
            this.runwayVM.LoadModel(_selectedAirfield!, _selectedRunway!);
        }

        /// <summary>
        /// Replaces the series contents in place rather than the collection, so the chart picks up
        /// the change through the collection's notifications.
        /// </summary>
        private async Task UpdateSeries(int  SeriesIdx, List<Point3D> points)
        {
            var values = (ObservableCollection<ObservablePoint>)Series[SeriesIdx].Values!;
            values.Clear();
            foreach (var point in points)
            {
                // don't plot points that are lower than the Y axis
                if (!(point.Z < 0)) values.Add(point.AsObservablePoint());
            }
        }

        private bool IsValid()
        {
            // The non-short-circuit & makes all three models run IsValid even after one has
            // returned false.
            return this.runwayVM.IsValid() &
            this.planeVM.IsValid() &
            this.envVM.IsValid();
        }

        private async Task CalculateTurn()
        {
            // Earlier errors and the export option are cleared first, so a failed run never leaves
            // export enabled for stale results.
            ShowErrorMessage = false;
            ErrorMessage = "";
            EnableKMLExport= false;
            var runwayValues = (ObservableCollection<ObservablePoint>)Series[0].Values!;
            // The runway line is cleared before validation, so invalid input leaves the runway
            // line empty while series 1 and 2 keep their previous paths.
            runwayValues.Clear(); //Clear the runway data

            if (!IsValid())
            {
                ShowErrorMessage = true;
                ErrorMessage = "One or more parameters is missing";
                return;
            }

            // Two points draw the runway at altitude 0, from 0 to its length; for a 5000 ft
            // runway, (0,0) to (5000,0).
            runwayValues.Add(new ObservablePoint(0.0, 0.0));
            runwayValues.Add(new ObservablePoint(runwayVM.RunwayLengthInFeet, 0.0));

           
            try
            {
                // One calculator serves both runs: with-wind results are taken first, then
                // IgnoreWindSpeed is set and the path recomputed. OtherCalcModel comes from the
                // with-wind run only.
                var calculator = new FlightCalculator(this.EnvVM, this.runwayVM, this.planeVM);
                var withwind = calculator.CalculateFlightPath();                
                this.flightCompareModel.WithWindCalculations = calculator.ComputeFlightCalculations();
                this.OtherCalcModel = calculator.ComputeOtherCalculations();
                await UpdateSeries(1, withwind.Points);

                calculator.IgnoreWindSpeed = true;

                var nowind = calculator.CalculateFlightPath();
                flightCompareModel.NoWindCalculations = calculator.ComputeFlightCalculations();
                await UpdateSeries(2, nowind.Points);
                                
                this.EnableKMLExport = true;
            }
            catch (Exception x)
            {
                // On any exception both result models are replaced with empty ones; if the failure
                // comes after UpdateSeries(1), the chart still shows the new with-wind path beside
                // the old no-wind one.
                ShowErrorMessage=true;
                ErrorMessage= "Unable to calculate a solution";
                this.FlightCompareModel = new FlightComparisonModel();
                this.OtherCalcModel = new OtherCalculationsModel();
               
            }

           
        }

        public async Task ResetFlight()
        {
            // After the reset the selected aircraft is loaded again, so the aircraft model keeps
            // the chosen aircraft rather than staying blank.
            this.runwayVM.ResetModel();
            this.planeVM.ResetModel();
            this.envVM.ResetModel();
            if (SelectedAircraft != null)
            {
                this.planeVM.LoadModel(SelectedAircraft);
            }
        }

        public SavedFlight? SaveFlightModel()
        {
            // Packages the three current parameter models; never returns null despite the nullable
            // return type.
            return new SavedFlight() { Airport = this.runwayVM, Aircraft = planeVM, Scenario = envVM };
        }

        public void LoadFlightModel(SavedFlight? parameters)
        {
            // A null argument leaves all three models unchanged.
            if (parameters == null) return;

            this.runwayVM.LoadModel(parameters.Airport);
            this.planeVM.LoadModel(parameters.Aircraft);
            this.envVM.LoadModel(parameters.Scenario);
        }

        /// <summary>
        /// Determines if KML export is available
        /// </summary>
        /// <returns></returns>
        public bool CanExportKMLFile() => EnableKMLExport && AcceptedDisclaimer;

        /// <summary>
        /// Exports the flight path as a KML file
        /// </summary>
        /// <param name="FilePath"></param>
        /// <returns></returns>
        public async Task ExportKMLFile(string FilePath)
        {
            // Recomputes both paths from the current models rather than reading the chart, in the
            // same order as CalculateTurn: with wind first, then with wind ignored.
            var service = new KMLFileService();
            var calculator = new FlightCalculator(this.EnvVM, this.runwayVM, this.planeVM);

            var withwind = calculator.CalculateFlightPath();
            calculator.IgnoreWindSpeed = true;
            var nowind = calculator.CalculateFlightPath();
            
            var flightPaths = new List<FlightPath>();

            flightPaths.Add(withwind);
            flightPaths.Add(nowind);

            // Falls back to a fixed label without an airport; with one it is the identifier (empty
            // if null), plus " Runway " and the number when a runway is selected.
            string description = "My flight path";
            if (_selectedAirfield != null)
            {
                 description = _selectedAirfield.Identifier??"";
                if (SelectedRunway!= null)
                {
                    description = $"{description} Runway {SelectedRunway.Number}";
                }
            }

            await  service.SaveToKMLFile(FilePath, description , flightPaths);
        }
    }
}
