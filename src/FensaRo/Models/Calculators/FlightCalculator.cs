using System;
using System.Linq;
using FensaRo.Models.Enums;

namespace FensaRo.Models.Calculators;
public class FlightCalculator : BaseCalculator
{
    public FlightCalculator() {
        
    }
    public FlightCalculator(ScenarioModel scenarioModel, AirportModel airportModel, AircraftModel aircraftModel) : base(scenarioModel, airportModel, aircraftModel) {
        Event_TakeOff = new Point3D();
        Event_PowerFailure = new Point3D();
        Event_Start_PrimaryTurn = new Point3D();
        Event_End_PrimaryTurn = new Point3D();
        Event_AfterTimeDelay = new Point3D();
        Event_Start_LevelGlide = new Point3D();
        Event_End_LevelGlide = new Point3D();
        Event_AlignToRunway = new Point3D();
        Event_Land = new Point3D();

    }

    #region Initial Setup and Inherited Properties
    public Point3D Event_TakeOff { get; set; }
    public Point3D Event_PowerFailure { get; set; }
    public Point3D Event_AfterTimeDelay { get; set; }
    public Point3D Event_Start_PrimaryTurn { get; set; }
    public Point3D Event_End_PrimaryTurn { get; set; }
    public Point3D Event_Start_LevelGlide { get; set; }
    public Point3D Event_End_LevelGlide { get; set; }
    public Point3D Event_AlignToRunway { get; set; }
    public Point3D Event_Land { get; set; }
    public double Plane_BestGlide_Kn => plane.UseAlterGlideOpt ? plane.AlterGlideSpeed : plane.VBestGlide;

    public double Plane_TakeoffRoll_ft => plane.TakeoffRoll;
    public double Plane_BestGlideRatio => plane.UseAlterGlideOpt ? plane.AlterGlideRatio : plane.BestGlideRatio;

    public double Airport_RunwayLength_ft => airport.RunwayLengthInFeet;

    public double Airport_RunwayHeading => airport.RunwayHeading;
    public double Airport_WindHeading => airport.WindHeading;

    public double WindSpeed_Kn => IgnoreWindSpeed ? 0 : airport.WindSpeedInKnots;
    public double Scenario_PowerLostAltitude => scenario.PowerLossAltFtAGL;
    public double Scenario_IndicatedAirspeedInClimb_kns => scenario.ClimbIndicatedAirspeedInKt;
    #endregion Initial Setup and Inherited Properties

    #region Formula Translations/Constants
    public double B35 => scenario.PilotReactionDelay;
    public double B37 => scenario.ActClimbRateInFTPerMin;
    public double B40 => scenario.PrimaryTurnAngle;
    #endregion Formula Translations/Constants

    #region Excel Formulas Translation
    //abs(Excel="E5",Name="DistanceOffRunwayEnd_Ft")
    //distance off of the runway when primary turn is started
    public double E5 => (TimeToPowerFailure_Seconds + B35) * (GroundSpeed_WithWind_FtPerSecond) - Airport_RunwayLength_ft + plane.TakeoffRoll;
    //Ratio of Ascent and Descent
    public double E6 => AQ21 / AQ22;
    //AltitudeAtEndofTurn_Ft
    public double E8 => Event_Start_LevelGlide.Z; //E8 is the altitude we are at when we start leveling back to the runnway (after the first turn).

    //DistanceFromRunwayEnd_Ft
    public double E9 => (AM51 + ((B40 - 180) / 360 * 2 * 3.141 * Radius_SecondTurn_Ft) + AI49 - Airport_RunwayLength_ft);
    //TimeInTurn_Seconds
    public double E11 => B40 * PrimaryTurn_TimePerDegree_Seconds;

    // Optimal Turn or Fullstop
    public double E12 {
        get {
            // The 1.1 factor adds a 10% margin on the combined diameter of both turns before
            // deciding a turn back fits within the runway length.
            if (AE28 - (1.1 * (Radius_PrimaryTurn_Ft + Radius_SecondTurn_Ft)) < Airport_RunwayLength_ft) {
                // 240 degrees is returned as the fixed fallback heading change when the optimal
                // turn cannot be flown.
                return 240; //This is Fullstop, as in there is not enough room to do the first turn and then immediately make a second turn
            } else {
                return 180 + AE42; //Optimal turn
            }
        }
    }

    public double E14 => Airport_RunwayLength_ft < AI49 ? AK51 : AK49;
    public double E15 {
        get {
            if (AK46 < 0) {
                return (Airport_RunwayLength_ft - AE51);
            } else if (AK49 < 0) {
                return (Airport_RunwayLength_ft - AE54);
            } else {
                return (Airport_RunwayLength_ft - AI50);
            };
        }
    }

    public double E16 {
        get {
            if (AK46 < 0) {
                return (AE50);
            } else if (AK49 < 0) {
                return (AE53);
            } else {
                return (0);
            };
        }
    }

    public double E17 => (AM51 + ((B40 - 180) / 360 * 2 * 3.1416 * Radius_SecondTurn_Ft)) / (AB4 + WindVector_TowardsRunway_FtPerSecond);

    public double E18 => (B35 + E11 + E17);
    //MinimumRunwayLengthAtMinimumAltitude
    public double E19 => AQ19 + AQ18;
    // TotalAltitudeDrop_Ft
    public double E22 => (E8 - AK49);
    //Touchdowm point Validation. Check the formula for this at the C row.

    public string E23 {
        get {
            if (E15 < AU16 || E16 > AU17) {
                return ("Off airport");
            } else if (E16 < AU18 && E15 > 0) {
                return ("Runway");
            } else {
                return ("On Field");
            }
        }
    }

    /// <summary>
    /// A zero climb rate yields zero time to failure instead of dividing by zero; AB13 below
    /// performs the same division without this guard.
    /// </summary>
    public double TimeToPowerFailure_Seconds => scenario.ActClimbRateInFTPerMin == 0 ? 0 : (double)scenario.PowerLossAltFtAGL / scenario.ActClimbRateInFTPerMin *60; //In seconds. This is derived from Excel reference #F50.
    public double E27 => Math.Sqrt(AirDensity_StandardConditions / ActualAirDensity * Math.Pow(Scenario_IndicatedAirspeedInClimb_kns, 2));

    public double Radius_PrimaryTurn_Ft => RadiusOfTurn_Ft(AB4, LoadFactor_PrimaryTurn);

    public double Radius_SecondTurn_Ft => RadiusOfTurn_Ft(AB4, LoadFactor_SecondTurn);

    public double E30 => Math.Sqrt(LoadFactor_SecondTurn)*plane.Vs1;  //  Turn Back Stall Speed

    public double LoadFactor_PrimaryTurn => GLoadFactorForBank(scenario.BankAngleFirstTurnInDeg);

    public double GlideRatio_PrimaryTurn => GlideRatio( LoadFactor_PrimaryTurn, Plane_BestGlideRatio);

   public double H30 => B40 / 360 * 2 * 3.1416 * Radius_PrimaryTurn_Ft / GlideRatio_PrimaryTurn;

    /// <summary>
    /// TAS = IAS * sqrt(0.0765 / density), then knots to ft/s with 1.6878; e.g. 70 kn at sea-level
    /// density gives about 118 ft/s.
    /// </summary>
    public double AB4 => (Math.Sqrt(AirDensity_StandardConditions / ActualAirDensity * Math.Pow( Plane_BestGlide_Kn, 2)) * 1.6878); //Conversion from TAS to feet per second. 

    public double LoadFactor_SecondTurn => GLoadFactorForBank(scenario.BankAngleForTurnBackToRunwayInDegrees);

    public double GroundSpeed_WithWind_FtPerSecond => AB41 - WindSpeed_Kn * Math.Cos(MiscCalculator.DegreesToRadians( airport.WindHeading - Airport_RunwayHeading)) * 1.6878;
    
    public double WindVector_TowardsRunway_FtPerSecond => WindSpeed_Kn * 1.6878 * Math.Cos(MiscCalculator.DegreesToRadians(airport.WindHeading - Airport_RunwayHeading));
    public double WindVector_AcrossRunway_FtPerSecond => -WindSpeed_Kn * 1.6878 * Math.Sin(MiscCalculator.DegreesToRadians(AB29 - Airport_RunwayHeading)); //Negative means wind is towards left.
    public double WindSpeed_FtPerSecond => WindSpeed_Kn * ConversionFactor_KNToFtPerSecond;

    public double AB13 => Scenario_PowerLostAltitude / B37 * 60; // Time in Climb
    /// <summary>
    /// Density uses density altitude plus half the power-loss altitude, i.e. the mean height of the
    /// climb; e.g. 1000 ft DA and 800 ft loss evaluate at 1400 ft.
    /// </summary>
    public double ActualAirDensity => AirDensity_StandardConditions * Math.Pow(1 - ((airport.DensityAltInFt + (Scenario_PowerLostAltitude )/2) / AG8), WeatherCalculator.Exponent);
    
    //  Glide Ratio during Turn Back                     
    public double GlideRatio_TurnBack => GlideRatio(LoadFactor_SecondTurn, Plane_BestGlideRatio);


    /// <summary>
    /// Reflects the wind heading about the runway heading, e.g. runway 90 and wind 120 gives 60, so
    /// a right pattern sees the crosswind mirrored.
    /// </summary>
    public double AB28 => Airport_RunwayHeading + Airport_RunwayHeading - airport.WindHeading;


    // Converting wind direction to a Turn Direction. If using right pattern, compute the heading of the turn back using the formula AB28
    //where the heading of the turn is the same as the runway heading minus the wind direction of the airport. 
    public double AB29 => airport.UseRightPattern ? AB28 : airport.WindHeading;

    //Glide Ratio during First Turn                           
    public double AB37 => Plane_BestGlideRatio * (AB4 + WindSpeed_FtPerSecond * Math.Cos(MiscCalculator.DegreesToRadians(Airport_RunwayHeading - (B40 - 180) - AB29))) / AB4;
    //  Glide Ratio during Turn Back to Runway           
    public double AB38 => GlideRatio_TurnBack * (AB4 + WindSpeed_FtPerSecond * Math.Cos(MiscCalculator.DegreesToRadians(Airport_RunwayHeading - (B40 - 180)/2 - AB29))) / AB4;
    //  Glide Ratio during Landing                       
    public double AB39 => GlideRatio_TurnBack * (AB4 + WindSpeed_FtPerSecond) / AB4;                // S10
    public double AB40 => AB41 / GroundSpeed_WithWind_FtPerSecond * Plane_BestGlideRatio; // S12 

    //TAS at ClimbSpeed
    public double AB41 => Math.Sqrt(AirDensity_StandardConditions / ActualAirDensity * Math.Pow(Scenario_IndicatedAirspeedInClimb_kns, 2)) * 1.6878;


    //x position starting point which is right at the time of power failure. Excel reference: Plane S47
    public double Position_X_AfterPilotDelay {
        get {
            // Climb speed is reduced by the headwind component along the runway before conversion
            // to ft/s, so a headwind shortens the climb-out distance.
            double AB14 = (E27 - WindSpeed_Kn * Math.Cos(MiscCalculator.DegreesToRadians(Airport_WindHeading - Airport_RunwayHeading))) * 1.6878;      // Climb speed minus wind at departure, in feet per second
            double distanceClimbedWithPowerOn = TimeToPowerFailure_Seconds * AB14; // Also the same as Excel reference D38
            // During the pilot delay the speed is taken as the average of climb TAS and glide TAS.
            double xpos = distanceClimbedWithPowerOn + Plane_TakeoffRoll_ft + (AB41 + AB4) / 2 * B35;
            return xpos;
        }
    }
    
    //  Distance to Start of First Turn 
    public double AE28 => Position_X_AfterPilotDelay - PrimaryTurn_TimePerDegree_Seconds * B40 * WindVector_TowardsRunway_FtPerSecond;
   

    public double AE32 => MiscCalculator.RadiansToDegrees(Math.Asin((AR52 - Airport_RunwayLength_ft) / Radius_SecondTurn_Ft));

    //Distance to Start of First if offset wind is considered
    public double AE36 => Position_X_AfterPilotDelay - (180 + AE32) * PrimaryTurn_TimePerDegree_Seconds * WindVector_TowardsRunway_FtPerSecond;

    //Time per width of turn in Java. Reference Excel: AP6/*36 is for radians*/ or F/(R/V)* 36/PI 
    //For Primary Turn
    public double PrimaryTurn_TimePerDegree_Seconds => (2 * 3.1416 / 360.0 * Radius_PrimaryTurn_Ft) / AB4;


    // Distance to clear source runway after 1st turn
    public double AE42 => MiscCalculator.RadiansToDegrees(Math.Asin((AS52 - Airport_RunwayLength_ft) / Radius_SecondTurn_Ft));
       

    // X at Touchdown
    public double AE50 => (AK46 > 0) ? -1 : ((AJ45 - (AJ45 - AJ46) * E8 / (E8 - AK46)));
    
    /// <summary>
    /// Touchdown is interpolated linearly along the level glide to where altitude reaches zero; -1
    /// flags that the aircraft is still airborne at the end of that leg.
    /// </summary>
    public double AE51 => AK46 > 0 ? -1 : ((AI45 - (AI45 - AI46) * (E8 / (E8 - AK46))) ); //AI45 is the position where we had turned to a level glide.

    // Y at Touchdown
    public double AE53 => AK49 > 0 ? -1 : (Radius_SecondTurn_Ft - Math.Cos(MiscCalculator.DegreesToRadians(B40 - 180 - AE55)) * Radius_SecondTurn_Ft);

    public double AE54 => AK49 > 0 ? -1 : ((AI46 - Radius_SecondTurn_Ft * Math.Sin(MiscCalculator.DegreesToRadians(B40 - 180)) + Math.Sin(MiscCalculator.DegreesToRadians(B40 - 180 - AE55)) * Radius_SecondTurn_Ft));

    /// <summary>
    /// Degrees of the turn back flown before reaching the ground: altitude times glide ratio gives
    /// arc length, divided by circumference times 360.
    /// </summary>
    public double AE55 => (AK46 * 360 * AB38 / (2 * 3.1416 * Radius_SecondTurn_Ft));

    
    //Javascript Equivalent = "mapLatDistanceToVector"
    public double AE61 => (111132.954 - 559.822 * Math.Cos(MiscCalculator.DegreesToRadians(2 * airport.LatitudeStart)) + 1.175 * Math.Cos(MiscCalculator.DegreesToRadians(4 * airport.LatitudeStart))) * 39.37 / 12;

    

    //Javascript Equivalent = "mapLongDistanceToVector"
    public double AE62 => AE61 * Math.Cos(MiscCalculator.DegreesToRadians(airport.LatitudeStart));

    //latitude difference
    public double AE63 => airport.LatitudeEnd - airport.LatitudeStart;

    //Longitude difference
    public double AE64 => airport.LongitudeEnd - airport.LongitudeStart;

    //The latitude direction that the planes nose points towards (towards the runway)
    public double AE69 => Math.Cos(MiscCalculator.DegreesToRadians(airport.TrueRunwayHeading));

    //The longtitude direction that the planes nose points towards (towards the runway)
    public double AE70 => Math.Sin(MiscCalculator.DegreesToRadians(airport.TrueRunwayHeading));
    
    public double AE71 => AE70 * airport.RunwayLengthInFeet;
    
    public double AE72 => AE69 * airport.RunwayLengthInFeet;
    #endregion Excel Formulas Translation - First Group
    #region Excel Formulas Translation- Second Group

    //Distance to clear source runway after 1st turn. This takes into account the right/left pattern usage.
    public double AF28 => Radius_PrimaryTurn_Ft - B40 * PrimaryTurn_TimePerDegree_Seconds * WindVector_AcrossRunway_FtPerSecond;

    public double AF36 => Radius_PrimaryTurn_Ft - (AE32 + 180) * WindVector_AcrossRunway_FtPerSecond * PrimaryTurn_TimePerDegree_Seconds;

    public double AG5 => WeatherCalculator.Exponent;
    public double AG8 => WeatherCalculator.Divisor;

    public double AI45 => Event_Start_LevelGlide.X;
    public double AI46 => Event_End_LevelGlide.X;

    public double AI49 => Event_AlignToRunway.X;
   
    /// <summary>
    /// When the glide back reaches ground before alignment the last X is kept; otherwise the
    /// remaining altitude is glided straight along X.
    /// </summary>
    public double AI50 => AK49 < 0 ? AI49 : AI49 - (AK49 * AB40); // This is for determining the X axis if glide had been straight
    public double AJ45 => Event_Start_LevelGlide.Y;
    public double AJ46 => Event_End_LevelGlide.Y;

    public double AK21 { // This is the Altitude after we hit a Stall sequence (height drop)
        get {
            // Starting altitude after the delay: glide sink over the reaction time less the zoom
            // time AU7, minus the height swapped for the speed change in AU19.
            return scenario.PowerLossAltFtAGL - (AB4 / Plane_BestGlideRatio) * ((B35) - AU7) - AU19;
        }
    }

    // Altitude at End of Turn1
    public double AK28 => AK21 - ((B40 / 360 * 2 * 3.1416 * Radius_PrimaryTurn_Ft) / GlideRatio_PrimaryTurn);

    // Altitude at Start of first level glide								
    public double AK46 => E8 - AM51 / AB37;


    // Altitude at Start of first level glide after turn back
    //will only be calculated if turn 2 is activeturn 2 is active
    public double AK49 => AK46 - (((B40 - 180) / 360 * 2 * 3.1416 * Radius_SecondTurn_Ft) / AB38);
    public double AK51 => (Airport_RunwayLength_ft - AI50) / AB39;

    public double AM48 => AJ45 - AJ46;
    public double AM51 => AM48 / Math.Sin(MiscCalculator.DegreesToRadians(B40 - 180));

    public double AP6 => B40 / 360 * 2 * 3.1416 * Radius_PrimaryTurn_Ft / AB4;
    public double AP7 => Math.Sin(MiscCalculator.DegreesToRadians(B40)) * Radius_PrimaryTurn_Ft;
    public double AP8 => Math.Cos(MiscCalculator.DegreesToRadians(B40 - 180)) * Radius_PrimaryTurn_Ft + Radius_PrimaryTurn_Ft;
    public double AP9 => Radius_SecondTurn_Ft * (1 - Math.Cos(MiscCalculator.DegreesToRadians(B40 - 180)));
    public double AP16 => -1 * Math.Sin(MiscCalculator.DegreesToRadians(B40 - 180)) * Radius_SecondTurn_Ft;

    public double AQ7 => AP7 - AP6 * WindVector_TowardsRunway_FtPerSecond;
    public double AQ8 => AP8 - AP6 * WindVector_AcrossRunway_FtPerSecond;
    public double AQ10 => AQ8 - AP9;
    public double AQ11 => -1 * AQ10 / Math.Tan(MiscCalculator.DegreesToRadians(B40 - 180));
    public double AQ13 => Math.Sqrt(Math.Pow(AQ10, 2) + Math.Pow(AQ11, 2));
    public double AQ14 => AQ13 / AB37;
    public double AQ15 => (B40 - 180) / 360 * 2 * 3.1416 * Radius_SecondTurn_Ft / AB38;
    public double AQ17 => AQ15 + AQ14 + H30 + AU10;
    public double AQ18 => AQ7 + AQ11 + AP16;
    public double AQ19 => AQ17 / B37 * 60 * GroundSpeed_WithWind_FtPerSecond + plane.TakeoffRoll + B35 * GroundSpeed_WithWind_FtPerSecond;
    public double AQ21 => B37 / 60 / GroundSpeed_WithWind_FtPerSecond;
    public double AQ22 => 1 / AB40;
    public double AQ23 => Airport_RunwayLength_ft - E19;

    /// <summary>
    /// Where the climb and glide lines meet, using their slopes AQ21 and AQ22; equal slopes give a
    /// division by zero.
    /// </summary>
    public double AQ24 => AQ23 * AQ21 * AQ22 / (AQ22 - AQ21) + AQ17;

    //Distance to Touch Down after First Turn 
    public double AR35 => Math.Sqrt(Math.Pow((Airport_RunwayLength_ft - AE28), 2) + Math.Pow((Radius_SecondTurn_Ft - AF28), 2));
    public double AR36 => Math.Sqrt(Math.Pow(AR35, 2) - Math.Pow((Radius_PrimaryTurn_Ft + Radius_SecondTurn_Ft), 2));
    public double AR39 => Math.Sqrt(Math.Pow(AR36, 2) + Math.Pow(Radius_PrimaryTurn_Ft, 2));
    /// <summary>
    /// Heron's formula gives the triangle area that locates where the two turn circles meet.
    /// </summary>
    public double AR40 => Math.Sqrt((AR35 + Radius_SecondTurn_Ft + AR39) * (AR35 + Radius_SecondTurn_Ft - AR39) * (AR35 - Radius_SecondTurn_Ft + AR39) * (Radius_SecondTurn_Ft + AR39 - AR35)) / 4;
    public double AR49 => (Airport_RunwayLength_ft + AE28) / 2;
    public double AR50 => (AE28 - Airport_RunwayLength_ft) * (Math.Pow(Radius_SecondTurn_Ft, 2) - Math.Pow(AR39, 2)) / 2 / (AR35 * AR35);
    public double AR51 => 2 * (Radius_SecondTurn_Ft - AF28) * AR40 / (AR35 * AR35);
    public double AR52 => AR49 + AR50 - AR51;
    

        //AE32 is the maximum angle without a full stop
        //AE42 is max without full stop after turn back


    //Optimal Turn or Fullstop Decision
    public double AS17 => E6 < 1 && Airport_RunwayLength_ft > AQ19 ? AQ17 : (E6 > 1 && Airport_RunwayLength_ft < AQ19 ? AQ24 : -1);

    public double AS35 => Math.Sqrt(Math.Pow((Airport_RunwayLength_ft - AE36), 2) + Math.Pow((Radius_SecondTurn_Ft - AF36), 2));
    public double AS36 => Math.Sqrt(Math.Pow(AS35, 2) - Math.Pow((Radius_PrimaryTurn_Ft + Radius_SecondTurn_Ft), 2));
    public double AS39 => Math.Sqrt(Math.Pow(AS36, 2) + Math.Pow(Radius_PrimaryTurn_Ft, 2));
    public double AS40 => Math.Sqrt((AS35 + Radius_SecondTurn_Ft + AS39) * (AS35 + Radius_SecondTurn_Ft - AS39) * (AS35 - Radius_SecondTurn_Ft + AS39) * (Radius_SecondTurn_Ft + AS39 - AS35)) / 4;
    public double AS49 => (Airport_RunwayLength_ft + AE36) / 2;
    public double AS50 => (AE36 - Airport_RunwayLength_ft) * (Math.Pow(Radius_SecondTurn_Ft, 2) - Math.Pow(AS39, 2)) / 2 / (AS35 * AS35);
    public double AS51 => 2 * (Radius_SecondTurn_Ft - AF36) * AS40 / (AS35 * AS35);
    public double AS52 => AS49 + AS50 - AS51;
    
    public double AU4 => B37 / 60;
    public double AU5 => -1 * AB4 / Plane_BestGlideRatio;
    public double AU6 => AU4 - AU5;
    /// <summary>
    /// Time for the vertical speed to change from climb rate to glide sink at 1 g (32.174 ft/s²).
    /// </summary>
    public double AU7 => AU6 / GravitationalConstant;
    public double AU9 => B35 - AU7;
    public double AU10 => AU9 * AB4 / Plane_BestGlideRatio + AU19;
    public double AU14 => Airport_RunwayLength_ft;
    public double AU15 => Airport_RunwayLength_ft + 200;
    public double AU16 => -200;
    public double AU17 => 100;
    public double AU18 => 30;
    /// <summary>
    /// Energy exchange v² / 2g with 2g = 64.348; positive when glide TAS exceeds climb TAS, meaning
    /// height is lost to gain speed.
    /// </summary>
    public double AU19 => (Math.Pow(AB4, 2) - Math.Pow(AB41, 2)) / 64.348;
    #endregion Excel Formulas Translation - Second Group
    #region Timeline Flight Path
    public FlightPath CalculateFlightPath() {
        FlightPath ret = new FlightPath {
            IgnoresWind = IgnoreWindSpeed,
            UseRightPattern = airport.UseRightPattern,
            LongitudeStart = airport.LongitudeStart,
            LatitudeStart = airport.LatitudeStart,
            TrueRunwayHeading = airport.TrueRunwayHeading,
            LatitudeToFeet = AE61,
            LongitudeToFeet = AE62,
            FieldElevation = airport.FieldElevationInFt,
        };

        ret.Points.Add(new Point3D(FlightEvents.StartingPoint, 0, 0, 0));

        // Columns BE-BL last row
        //  BE      BF      BG      BH      BI      BJ          BK      BL
        //  XP      YP      ZP      LE      LN      kURadius    r0      ProgR
        var startingPoint = Calculate_Rollout();
        ret.Points.Add(startingPoint);
        Event_TakeOff = startingPoint;

        //E35
        var powerFailurePoint = Calculate_ClimbOut(startingPoint);
        ret.Points.Add(powerFailurePoint);
        Event_PowerFailure = powerFailurePoint;

        //F55
        var pilotReactionTime = Calculate_ReactionTimeDelay(powerFailurePoint);
        ret.Points.Add(pilotReactionTime);
        Event_AfterTimeDelay = pilotReactionTime;

        //E84
        var turn1Points = Calculate_PrimaryTurn(pilotReactionTime);
        // Events come from the time-sorted turn points; an empty list leaves them null, and later
        // steps then return empty or default points.
        Event_Start_PrimaryTurn = turn1Points.OrderBy(p => p.TimeStamp).FirstOrDefault();
        Event_End_PrimaryTurn = turn1Points.OrderBy(p => p.TimeStamp).LastOrDefault();
        ret.Points.AddRange(turn1Points);

        //E106
        var levelGlide = Calculate_LevelGlide(Event_End_PrimaryTurn!);
        // The level glide starts where the primary turn ends, so both events reference the same
        // point object.
        Event_Start_LevelGlide = Event_End_PrimaryTurn;
        Event_End_LevelGlide = levelGlide.OrderBy(p => p.TimeStamp).LastOrDefault();

        ret.Points.AddRange(levelGlide);


        var turnBack = Calculate_TurnBack(levelGlide.LastOrDefault()!);
        ret.Points.AddRange(turnBack);
        Event_AlignToRunway = turnBack.OrderBy(p => p.TimeStamp).LastOrDefault()!;

        var alignToRunway = Calculate_AlignmentTurnToRunway(turnBack.LastOrDefault()!);
        ret.Points.AddRange(alignToRunway);

        var landing = Calculate_Landing(alignToRunway.LastOrDefault()!);
        // Event_Land feeds no later step here, but E-series results read these Event_*
        // coordinates, so this method must run before ComputeFlightCalculations.
        Event_Land = landing;
        

        ret.Points.Add(landing);

        return ret;
    }

    private Point3D Calculate_Rollout() {
        //point 0 @ 145
        //= PA_DX58
        //= 0
        //= 0
        return new Point3D(FlightEvents.Rollout, plane.TakeoffRoll, 0, 0);
    }

    private Point3D Calculate_ClimbOut(Point3D StartFrom) {
        if (StartFrom == null) {
            return new Point3D();
        }

        //point 2 @ 146
        //= PA_DX61(S49 equivalent)
        //= 0
        //= Plane_CruiseClimb_Elevation (S33 equivalent)

        return new Point3D {
            Label = FlightEvents.ClimbToPowerFailure,
            X = ((TimeToPowerFailure_Seconds) * (GroundSpeed_WithWind_FtPerSecond)) + StartFrom.X,
            Y = 0,
            Z = Scenario_PowerLostAltitude
        };
    }

    private Point3D Calculate_ReactionTimeDelay(Point3D StartFrom) {
        if (StartFrom == null) {
            return new Point3D();
        }

        //= BE147 + (AB14 + B12) * AB4/12
        //= 0
        //= AB10 - AB4 / AB8 * (B12 - AU7) - AU19
        return new Point3D {
            Label = FlightEvents.PilotDelay,
            Y = 0,
            Z = Scenario_PowerLostAltitude - AB4 / Plane_BestGlideRatio * ((B35) - AU7) - AU19,
            X = (AB13 + B35) * (GroundSpeed_WithWind_FtPerSecond) + plane.TakeoffRoll,
        };
    }
     
    private System.Collections.Generic.List<Point3D> Calculate_PrimaryTurn(Point3D StartFrom) {
        System.Collections.Generic.List<Point3D> points = new System.Collections.Generic.List<Point3D>();

        // Turn points are sampled every bank-angle degrees, plus one final point at the full angle
        // when it does not divide evenly; e.g. 210 at 30 gives 7 points, 220 gives 7 plus 220.
        double iterations = Math.Floor((double)scenario.PrimaryTurnAngle / scenario.BankAngleFirstTurnInDeg); //How many iterations is a full Primary Turn
        double remainder = scenario.PrimaryTurnAngle - scenario.BankAngleFirstTurnInDeg * iterations;

        //Primary Turn may not be a full 20 or 30 or 40. Need to compute the remainder.

        if (StartFrom == null) { return points; }

        for (int i = 1; i <= iterations; i++) {

            double degrees = scenario.BankAngleFirstTurnInDeg * i;
            
            var point = new Point3D(0, 0, 0);
            //= 56
            point.X = Position_X_AfterPilotDelay - degrees * PrimaryTurn_TimePerDegree_Seconds * (WindVector_TowardsRunway_FtPerSecond);
            
            //= 201
            point.Y = Radius_PrimaryTurn_Ft - (PrimaryTurn_TimePerDegree_Seconds * degrees* WindVector_AcrossRunway_FtPerSecond);

            var pt = new Point3D(FlightEvents.PrimaryTurn); //= BE39 + $AK$28 * sin(AE32π/ 180)
            pt.X = Radius_PrimaryTurn_Ft * Math.Sin(MiscCalculator.DegreesToRadians(degrees)) + point.X;
            pt.Y = Radius_PrimaryTurn_Ft * (1 - Math.Cos(MiscCalculator.DegreesToRadians(degrees))) + point.Y - Radius_PrimaryTurn_Ft;                         //((1 - cos(AE32π / 180)) * AB6) - AB6
            pt.Z = StartFrom.Z - ((degrees / 360) * 2 * 3.1416 * Radius_PrimaryTurn_Ft / GlideRatio_PrimaryTurn);  //be39-BN39

            points.Add(pt);  
        }

        if (remainder > 0) {
            double degrees = scenario.PrimaryTurnAngle;
            var point = new Point3D();
            //= 56
            point.X = Position_X_AfterPilotDelay - degrees * PrimaryTurn_TimePerDegree_Seconds * (WindVector_TowardsRunway_FtPerSecond);

            //= 201
            point.Y = Radius_PrimaryTurn_Ft - (PrimaryTurn_TimePerDegree_Seconds * degrees * WindVector_AcrossRunway_FtPerSecond);

            var pt = new Point3D(FlightEvents.PrimaryTurn); //= BE39 + $AK$28 * sin(AE32π/ 180)
            pt.X = Radius_PrimaryTurn_Ft * Math.Sin(MiscCalculator.DegreesToRadians(degrees)) + point.X;
            pt.Y = Radius_PrimaryTurn_Ft * (1 - Math.Cos(MiscCalculator.DegreesToRadians(degrees))) + point.Y - Radius_PrimaryTurn_Ft;                         //((1 - cos(AE32π / 180)) * AB6) - AB6
            pt.Z = StartFrom.Z - ((degrees / 360) * 2 * 3.1416 * Radius_PrimaryTurn_Ft / GlideRatio_PrimaryTurn);  //be39-BN39

            points.Add(pt);
        }

        return points;

    }

    private System.Collections.Generic.List<Point3D> Calculate_LevelGlide(Point3D StartFrom, int Resolution = 5) {
        var points = new System.Collections.Generic.List<Point3D>();

        if (StartFrom == null) {
            return points;
        }

        // Lateral offset of the turn-back circle for the turn beyond 180 degrees; the glide runs
        // straight from the turn end towards it.
        double X_Circle_Center = Radius_SecondTurn_Ft - Math.Cos(MiscCalculator.DegreesToRadians((scenario.PrimaryTurnAngle - 180))) * Radius_SecondTurn_Ft;

        double Y_Largest = (StartFrom.Y - X_Circle_Center);
        double X_Largest = Y_Largest / Math.Tan(MiscCalculator.DegreesToRadians(scenario.PrimaryTurnAngle - 180));
        double X_Largest_point = StartFrom.X - X_Largest;

        double Y_Min = Y_Largest / Math.Sin(MiscCalculator.DegreesToRadians((scenario.PrimaryTurnAngle - 180)));
        double X_Min = StartFrom.Z - Y_Min / AB37;

        double multiplier = (1 / (double)Resolution);
        // Resolution splits the glide into equal fractions; the last point is at fraction 1, the
        // leg's end.
        for (int i = 1; i <= Resolution; i++) {
            double iPercentage = multiplier * i;
            //---The straight level return points are calculated here.
            //X Value of Straight Level Return Data      // X Axis of Point 3
            double diffX = ((StartFrom.X - X_Largest_point) * iPercentage) * -1 + StartFrom.X;

            //Y Value of Straight Level Return Data      // X Axis - Y Axis must be always consistant regardless of C10
            double diffY = ((StartFrom.Y - X_Circle_Center) * iPercentage) * -1 + StartFrom.Y;

            double diffZ = ((StartFrom.Z - X_Min) * iPercentage) * -1 + StartFrom.Z;

            points.Add(new Point3D(FlightEvents.Glide, diffX, diffY, diffZ));
        }

        return points;

    }

    private System.Collections.Generic.List<Point3D> Calculate_TurnBack(Point3D StartFrom, int Resolution = 10) {
        var points = new System.Collections.Generic.List<Point3D>();

        if (StartFrom == null) {
            return points;
        }


        //H50
        var angle = ((scenario.PrimaryTurnAngle - 180) / 360d * 2 * 3.1416);
        //G50
        var height = StartFrom.Z - (angle * Radius_SecondTurn_Ft / AB38);

        for (int i = 1; i <= Resolution; i++)
        {
            //F50 - position when we level off and glide towards the runway
            var degrees = scenario.PrimaryTurnAngle - ((scenario.PrimaryTurnAngle - 180d) / Resolution) * i;
            //F92
            var x = StartFrom.X - Radius_SecondTurn_Ft * Math.Sin(MiscCalculator.DegreesToRadians(scenario.PrimaryTurnAngle - 180d));

            var nx = x + Math.Sin(MiscCalculator.DegreesToRadians(degrees - 180)) * Radius_SecondTurn_Ft;
            
            //G92
            var ny = Radius_SecondTurn_Ft - (Math.Cos(MiscCalculator.DegreesToRadians(degrees - 180)) * Radius_SecondTurn_Ft);

            //H92
            var nz = StartFrom.Z - (StartFrom.Z - height) * i / Resolution;
            points.Add(new Point3D(FlightEvents.TurnBack, nx, ny, nz));

        }

        return points;

    }

    private System.Collections.Generic.List<Point3D> Calculate_AlignmentTurnToRunway(Point3D StartFrom, int Resolution = 4) {
        var points = new System.Collections.Generic.List<Point3D>();

        if (StartFrom == null) {
            return points;
        }

        double x = AI50;
        // Aligns toward ground level at 0; a start already below ground keeps its negative
        // altitude so the path does not climb.
        double z = StartFrom.Z < 0 ? StartFrom.Z : 0;

        // Steps 0.2 to 0.8 only; the endpoint at AI50 is added separately by Calculate_Landing.
        for (double loop = 0.2; loop < 1; loop += 0.2)
        {
            // Formula: AI50 + $AK$49 - ((AI50 + $AK$49) * i / $C$5) = x value
            double XCoord = StartFrom.X - ((StartFrom.X - x) * loop);

            // formula: B' - (B' - 0) * i / C = B = Straight line total flight length / Y
            double YCoord = (1 - loop) * StartFrom.Z + loop * z;

            //we need to add a path
            points.Add(new Point3D(FlightEvents.Alignment, XCoord, StartFrom.Y, YCoord));

        }
        return points;
    }

    private Point3D Calculate_Landing(Point3D StartFrom) {

        if (StartFrom == null) {
            return new Point3D(0, 0, 0);
        }

        //AI50
        double x = AI50;
        double z = StartFrom.Z < 0 ? StartFrom.Z : 0;

        return new Point3D(FlightEvents.Landing, x, StartFrom.Y, z);
    }

    #endregion Timeline Flight Path
    #region Public Computational Functions
    /// <summary>
    /// this is all of the other calculations....
    /// anything from row 29 to row 28
    /// </summary>
    /// <returns></returns>
    public OtherCalculationsModel ComputeOtherCalculations() {
        var ret = new OtherCalculationsModel() {
            Other_GlideBack_GlideStallRatio = Plane_BestGlide_Kn / E30,
            Other_Turnback_RadiusToAlign_Ft = Radius_SecondTurn_Ft,
            Other_TurnBack_StallSpeed_Kn = Math.Sqrt(LoadFactor_SecondTurn) * plane.Vs1,
            Other_AltitudeAtPowerFailure_Ft = scenario.PowerLossAltFtAGL,
            Other_TimeToPowerLoss_Seconds = TimeToPowerFailure_Seconds,
            Other_TrueAirspeed_Kn = E27,
            Other_PrimaryTurn_GlideRatio = GlideRatio_PrimaryTurn,
            Other_PrimaryTurn_StallSpeed = Math.Sqrt(LoadFactor_PrimaryTurn) * plane.Vs1,
            Other_PrimaryTurn_GlideStallRatio = Plane_BestGlide_Kn / ( Math.Sqrt(LoadFactor_PrimaryTurn) * plane.Vs1 ), //Ratio should be larger than 1.3. Otherwise, there is a stall risk.
            Other_PrimaryTurn_Radius_Ft = Radius_PrimaryTurn_Ft,
            Other_PrimaryTurn_LoadFactor = LoadFactor_PrimaryTurn,
            Other_PrimaryTurn_AltitudeDrop = H30,
            Other_Aircraft_VRef = (int)(1.3*plane.Vs1)

        };


        return ret;
    }
    public FlightCalculationsModel ComputeFlightCalculations() {


        //we need to call our calculation methods first and then set the values

        var ret = new FlightCalculationsModel();


        ret.Climbout_DistanceOffRunwayEnd_Ft = Math.Round(E5, 0);
        ret.Climbout_AscentToDescentRatio = Math.Round(E6, 2);
        ret.PrimaryTurn_AltitudeAtEndofTurn_Ft = Math.Round(E8, 0);
        ret.PrimaryTurn_DistanceFromRunwayEnd_Ft = Math.Round(E9, 0);
        ret.PrimaryTurn_Degrees = Math.Round(B40, 0);
        ret.PrimaryTurn_TimeInTurn_Seconds = Math.Round(E11, 0);
        ret.PrimaryTurn_OptimalTurn_Degrees = Math.Round(E12, 0);
        ret.Glideback_AltitudeOverRunway_Ft = Math.Round(E14, 0);
        ret.Glideback_TouchDownPointRelativeToRunwayEnd_Ft = Math.Round(E15, 0);
        ret.Glideback_TouchDownPointRelativeToRunwaySide_Ft = Math.Round(E16, 0);
        ret.Glideback_TimeInGlideBack_Seconds = E17;
        ret.Glideback_TotalTimeSincePowerLoss_Seconds = E18;
        ret.Glideback_MinimumRunwayLengthAtMinimumAltitude_Ft = E19;
        // A minimum of 0 from this search means no crossing was found, not that zero altitude
        // suffices.
        ret.Glideback_MinimumAltitudeToReachRunway_Ft = FindAltitudeLimitsForReturn(0, "MIN");
        // The maximum search starts from the minimum found; if the minimum came back as 0 the
        // maximum search also starts at 0.
        ret.Glideback_MaximumAltitudeToReachRunway_Ft = FindAltitudeLimitsForReturn(ret.Glideback_MinimumAltitudeToReachRunway_Ft, "MAX");
        ret.Glideback_TotalAltitudeDrop_Ft = E22;
        ret.Glideback_TouchdownPoint = E23;

        return ret;
    }
    public double FindAltitudeLimitsForReturn(double StartFrom, string Limit) {
        double ret = 0;

        double h = StartFrom;//AltitudeLimit Input value starts from 0
        double angle = scenario.PrimaryTurnAngle;
        double F10 = LoadFactor_PrimaryTurn;
        double AF10 = LoadFactor_SecondTurn;
        double AG6 = airport.DensityAltInFt;
        double O13 = Plane_BestGlide_Kn;
        double AG5 = scenario.ClimbIndicatedAirspeedInKt;
        double Turn1Excel_B35 = scenario.PilotReactionDelay;
        double Runway_XPosition = airport.RunwayLengthInFeet;
        double plane_TakeOffRoll = plane.TakeoffRoll;
        double Airport_Runway_Heading = airport.RunwayHeading;
        double WindVector_TowardsRunway_FtPerSecond = this.WindVector_TowardsRunway_FtPerSecond;
        double WindVector_AcrossRunway_FtPerSecond = this.WindVector_AcrossRunway_FtPerSecond;
        double B37 = scenario.ActClimbRateInFTPerMin;
        double GlideRatio = Plane_BestGlideRatio;
        // Glide ratio in a bank, scaled as 2 / (n + 1/n) times the best ratio; for n = 1 the
        // factor is 1 and the ratio is unchanged.
        double SecondRatio = (2 / (AF10 + 1 / (AF10)) * GlideRatio);
        double FirstRatio = (2 / (F10 + 1 / (F10)) * GlideRatio);
        double wind1 = WindSpeed_FtPerSecond;
        double limitcheck_Initial = 0;
        double limitcheck_Previous = 0;
        double limitcheck_Current = 0;
        // The search advances h by 1 ft per pass and stops only when a sign change of the margin
        // is seen or the margin falls below its value at h = 0; if neither happens the loop does
        // not end.
        while (ret == 0)
        {
            //the only thing that is changing is h
            double density = AirDensity_StandardConditions * Math.Pow(1 - ((AG6 + (h / 2)) / WeatherCalculator.Divisor), WeatherCalculator.Exponent);
            // TAS(ktas)
            double TAS = Math.Sqrt(AirDensity_StandardConditions / density * Math.Pow(O13, 2)) * 1.6878;
            // Radii of the primary turn and the turn back, in feet
            double R = (Math.Pow(TAS, 2) / (GravitationalConstant * Math.Sqrt(Math.Pow(F10, 2) - 1)));
            // Bank load factors of exactly 1 make the square root zero and the radius infinite, so
            // both load factors must exceed 1.
            double R2 = (Math.Pow(TAS, 2) / (GravitationalConstant * Math.Sqrt(Math.Pow(AF10, 2) - 1)));
            // Excel F20 - altitude lost in the primary turn
            double TimeTurn1 = (angle / 360 * 2 * 3.1416 * R / FirstRatio);
            //Time to travel for angle of turn 1 Excel E20
            double TimeTurn11 = (angle / 360 * 2 * 3.1416 * R / TAS);
            double v5 = (Math.Sin(MiscCalculator.DegreesToRadians(angle)) * R - WindVector_TowardsRunway_FtPerSecond * TimeTurn11);
            double v5u = (Math.Cos(MiscCalculator.DegreesToRadians(angle - 180)) * R + R - TimeTurn11 * WindVector_AcrossRunway_FtPerSecond);
            double v5d = R2 * (1 - Math.Cos(MiscCalculator.DegreesToRadians(angle - 180)));
            double v5t = (v5u - v5d);//X2, A13 difference
            double Y_Diff = -1 * v5t / Math.Tan(MiscCalculator.DegreesToRadians(angle - 180));
            double t = Math.Sqrt(Math.Pow(v5t, 2) + Math.Pow(Y_Diff, 2));

            // Altitude lost in the level glide
            double LevelGlideRatio = GlideRatio * (TAS + wind1 * Math.Cos(MiscCalculator.DegreesToRadians(Airport_Runway_Heading - (angle - 180) / 2 - this.AB29))) / TAS;
            double LevelGlideDrop = t / LevelGlideRatio;

            // Altitude lost in the turn back
            double TurnBackRatio = SecondRatio * (TAS + wind1 * Math.Cos(MiscCalculator.DegreesToRadians(Airport_Runway_Heading - (angle - 180) / 2 - this.AB29))) / TAS;
            double TimeTurn22 = (angle - 180) / 360 * 2 * 3.1416 * R2 / TurnBackRatio;

            // AU10 is taken from the instance and does not vary with h, unlike the turn and glide
            // drops recomputed here.
            double totalAltitudeDrop = AU10 + TimeTurn22 + LevelGlideDrop + TimeTurn1;

            // Distances covered during the pilot delay and the climb
            double reactionDistance = Turn1Excel_B35 * (TAS - WindVector_TowardsRunway_FtPerSecond) * (O13 + AG5) / 2 / O13;
            double climbDistance = h / B37 * 60 * (TAS * AG5 / O13 - WindVector_TowardsRunway_FtPerSecond);
            double turnBackDistance = Math.Sin(MiscCalculator.DegreesToRadians(angle)) * R2;

            // Distance beyond the runway end that has to be glided back
            double overshoot = plane_TakeOffRoll + climbDistance + reactionDistance + v5 + Y_Diff + turnBackDistance - Runway_XPosition;
            // Only distance beyond the runway end costs extra altitude; a negative overshoot is
            // treated as no extra drop.
            double overshootDrop = overshoot > 0 ? overshoot / AB40 : 0;

            // On the first pass limitcheck_Previous is 0, so a crossing can only be detected from
            // the second altitude tested onward.
            limitcheck_Previous = limitcheck_Current;//Current value at time T-1;
            // Margin = climb altitude minus every altitude loss on the way back; positive means
            // the runway is still reached from altitude h.
            limitcheck_Current = h - totalAltitudeDrop - overshootDrop; //Current value at time T;

            // The baseline margin is captured only when the search starts at 0; when StartFrom is
            // nonzero, limitcheck_Initial stays 0, so the bail-out then compares the margin
            // against zero.
            if (h == 0) {
                limitcheck_Initial = limitcheck_Current;
            }

            // MIN looks for the margin turning from negative to positive, MAX for positive turning
            // to negative; an exact zero on either side is never treated as a crossing, so such a
            // step is skipped.
            if (Limit == "MIN") {
                if (limitcheck_Previous < 0 && limitcheck_Current > 0) {
                    ret = h;
                }
            } else {
                //here we do max
                if (limitcheck_Previous > 0 && limitcheck_Current < 0) {
                    ret = h;
                }
            }

            // Bail-out rule: once the margin drops below the margin at h = 0 with no crossing
            // found yet, the search gives up and reports 0, so 0 means "no limit found" rather
            // than an altitude.
            if (limitcheck_Current < limitcheck_Initial && ret == 0) {
                return 0;
            }

            h = h + 1;
        }

        return ret;
    }

    #endregion Public Computational Functions
}
