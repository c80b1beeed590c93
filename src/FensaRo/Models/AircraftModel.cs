/*
 * Holds an aircraft's speeds, climb, takeoff and glide figures as an observable model with range
 * validation, and derives an alternate glide ratio from them. The Vy and VBestGlide setters decide
 * whether the alternate-glide option is shown. The WingAspectRatio and AlterGlideSpeed setters
 * recompute AlterGlideRatio. Both LoadModel overloads first zero the model through ResetModel and
 * then copy values in, from another model or from an Aircraft DTO.
 */
using System;
using System.ComponentModel.DataAnnotations;
using CommunityToolkit.Mvvm.ComponentModel;
using FensaRo.Models.BaseModels;
using FensaRo.Shared;
using FensaRo.Shared.DTOs;

namespace FensaRo.Models;

public partial class AircraftModel : ValidationBase
{
    [Range(1, 200, ErrorMessage = "Value must be between 1 and 200")]
    [NotifyDataErrorInfo]
    [ObservableProperty]
    private int vs1;
    
    [Range(1, 300, ErrorMessage = "Value must be between 1 and 300")]
    [NotifyDataErrorInfo]
    [ObservableProperty]
    private int vx;

    /// <summary>
    /// Vy and VBestGlide are written by hand so that their setters can refresh ShowAlterGlideOpt
    /// after storing the value.
    /// </summary>
    [Range(1, 300, ErrorMessage = "Value must be between 1 and 300")]
    public int Vy
    {
        get => _vy;
        set
        {
            SetProperty(ref _vy, value);
            // The option stays visible only while Vy is at or below best-glide speed. For example,
            // Vy 80 with VBestGlide 75 hides it and also clears UseAlterGlideOpt.
            ShowAlterGlideOpt = _vy <= _vBestGlide;
            if (ShowAlterGlideOpt) return;
            ShowAlterGlideOpt = false;
            UseAlterGlideOpt = false;
        }
    }
    
    [Range(1, 9000, ErrorMessage = "Value must be between 1 and 9000")]
    [NotifyDataErrorInfo]
    [ObservableProperty]
    private int vyClimbRate;
    
    [Range(1, 9000, ErrorMessage = "Value must be between 1 and 9000")]
    [NotifyDataErrorInfo]
    [ObservableProperty]
    private int takeoffRoll;
    
    [Range(1, 300, ErrorMessage = "Value must be between 1 and 300")]
    public int VBestGlide
    {
        get => _vBestGlide;
        set
        {
            SetProperty(ref _vBestGlide, value);
            ShowAlterGlideOpt = _vy <= _vBestGlide;
            if (ShowAlterGlideOpt) return;
            ShowAlterGlideOpt = false;
            UseAlterGlideOpt = false;
        }
    }
    
    [Range(5, 20, ErrorMessage = "Value must be between 5 and 20")]
    [NotifyDataErrorInfo]
    [ObservableProperty]
    private double bestGlideRatio;
    
    private bool _showAlterGlideOpt;
    
    public bool ShowAlterGlideOpt
    {
        get => _showAlterGlideOpt;
        set => SetProperty(ref _showAlterGlideOpt, value);
    }
    
    [ObservableProperty]
    private bool useAlterGlideOpt;
    
    [ObservableProperty]
    private double alterGlideRatio;

    
    public double WingAspectRatio
    {
        get => _wingAspectRatio;
        set
        {
            SetProperty(ref _wingAspectRatio, value);
            // The recomputation reads the current BestGlideRatio and VBestGlide, while changing
            // either of those alone does not trigger it, so they must already be set for a nonzero
            // result.
            CalculateAlternateGlideRatio();
        }
    }

    public int AlterGlideSpeed
    {
        get => _alterGlideSpeed;
        set
        {
            SetProperty(ref _alterGlideSpeed, value);
            CalculateAlternateGlideRatio();
        }
    }
    
    private int _vy;
    private int _vBestGlide;
    private double _wingAspectRatio;
    private int _alterGlideSpeed;

    [ObservableProperty] public string aircraftName;

    public AircraftModel() {  }
    
    public AircraftModel(AircraftModel aircraft) : this() => LoadModel(aircraft);
    
    public void LoadModel(AircraftModel model)
    {
        // The reset runs before the null check, so a null argument still leaves the model zeroed
        // when the exception is thrown.
        ResetModel();

        if (model is null) throw new ArgumentNullException("aircraft");
        
        AircraftName = model.AircraftName;
        Vs1 = model.Vs1;
        Vx = model. Vx;
        Vy = model.Vy;
        VyClimbRate = model.VyClimbRate;
        VBestGlide = model.VBestGlide;
        TakeoffRoll = model.TakeoffRoll;
        BestGlideRatio = model.BestGlideRatio;
        // These two are assigned after BestGlideRatio and VBestGlide so that the recomputation
        // sees real inputs.
        AlterGlideSpeed = model.AlterGlideSpeed;
        WingAspectRatio = model.WingAspectRatio;
        // Assigned after Vy and VBestGlide, so the source's flags overwrite what those setters
        // computed.
        ShowAlterGlideOpt = model.ShowAlterGlideOpt;
        UseAlterGlideOpt = model.UseAlterGlideOpt;
    }
    
    public void LoadModel(Aircraft aircraft)
    {
        ResetModel();
        
        if (aircraft is null) throw new ArgumentNullException(nameof(aircraft));
        
        // VyClimbRate, TakeoffRoll and AlterGlideSpeed stay zero after the reset, so
        // AlterGlideRatio remains 0.
        AircraftName = aircraft.ToString()!;
        Vx = aircraft.Vx;
        Vy = aircraft.Vy;
        Vs1 = aircraft.Vs;
        VBestGlide = aircraft.BestGlideSpeed;
        BestGlideRatio = aircraft.GlideRatio;
        WingAspectRatio = aircraft.WingAspectRatio;
    }

    public void ResetModel()
    {
        // AircraftName is not cleared. The zeroed WingAspectRatio and AlterGlideSpeed setters
        // recompute AlterGlideRatio back to 0.
        Vs1 = 0;
        Vx = 0;
        Vy = 0;
        VyClimbRate = 0;
        VBestGlide =0;
        TakeoffRoll = 0;
        BestGlideRatio = 0.0;
        AlterGlideSpeed = 0;
        WingAspectRatio = 0.0;
        ShowAlterGlideOpt = false;
        UseAlterGlideOpt = false;
    }
    
    private void CalculateAlternateGlideRatio()
    {
        // Clearing first means rejected or failing input leaves 0 rather than a stale ratio.
        AlterGlideRatio = 0.0;

        if (WingAspectRatio <= 0 || AlterGlideSpeed <= 0 || BestGlideRatio <= 0 || VBestGlide <= 0) return;
        try
        {
            // With aspect ratio 7, 7^0.68 is about 3.755, which gives a value of about 0.839 here
            // and koeffB of about 0.054.
            var lowOptSpeedSinkRate = 1.78 * (1 - 0.045 * Math.Pow(WingAspectRatio, 0.68)) - 0.64;
            var koeffB = 1 / (3.1416 * lowOptSpeedSinkRate * WingAspectRatio);
            var koeffA = 1/ (4 * Math.Pow(BestGlideRatio, 2) * koeffB);
            var nStar = Math.Sqrt(koeffA / koeffB);
            // When AlterGlideSpeed equals VBestGlide, varA equals nStar and varB equals 2·koeffA,
            // so the result equals BestGlideRatio.
            var varA = Math.Pow(VBestGlide, 2)*nStar / Math.Pow((AlterGlideSpeed), 2);
            var varB = koeffA + (koeffB * Math.Pow(varA, 2));
            AlterGlideRatio = Math.Round(varA/varB, 2);
        }
        catch (Exception)
        {
            // ignored
        }
    }
}
