/*
 * Represents one balanced snow zone on a roof and computes its uniform snow load on demand. Each
 * display or pressure query looks up the pressure case for the configured snow case type and goes
 * on only when it is a balanced case, using that case's polygon and the shared balanced zone type.
 * The calculation picks the 2025 or the legacy calculator by code edition and derives
 * coefficients, then a calculated pressure, then an adjusted one. It also writes the resulting
 * wind exposure factor back to the shared loading standard properties. Nothing is cached, so every
 * query reruns the whole calculation.
 */
using System;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.LoadingStandards.NBCC.Snow;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using System.Drawing;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.LoadingStandards.NBCC.Snow.Unbalanced;
using Daldaren.LocalizedStrings;

namespace Daldaren.LoadingStandards.NBCC.Snow.Balanced;


[Serializable]
internal sealed class NBCCBalancedSnowZoneEntity : NBCCSnowZoneEntity, INBCCBalancedSnowZoneEntity
{
   
    public NBCCBalancedSnowZoneEntity(Polygon3DImmutable polygon, LoadingStandardPropertiesNBCC loadingStandardProperties, IPressureCase[] pressureCases, EntityCollection supporters)
        : base(polygon, loadingStandardProperties, pressureCases, supporters)
    {
    }

    private NBCCBalancedSnowZoneEntity(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override DisplayPropertiesBase GetDisplayProperties()
    {
        // Returns null instead of display properties when the case for the configured snow case
        // type is missing or is not a balanced case.
        if (GetPressureCase(LoadingStandardProperties.GetPressureModeConfiguration().SnowPressureCaseType) is NBCCBalancedSnowPressureCase pressureCase)
        {
            Polygon3DImmutable polygon = pressureCase.Polygon;
            PressureZoneType zoneType = pressureCase.NBCCBalancedSnowZoneType;

            return GetDisplayProperties(LoadingCaseType.Balanced, polygon, zoneType);
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Zone types flagged as always zero load get 0 for both pressures before any calculator is
    /// built, and in that case the wind exposure factor is left unchanged.
    /// </summary>
    private void CalculatePreasures(Polygon3DImmutable polygon, PressureZoneType zoneType, out float calculatedSnowPressure, out float adjustedSnowPressure)
    {
        if (zoneType is NBCCSnowZoneType snowPressureZoneType && snowPressureZoneType.IsAlwaysZeroLoad)
        {
            calculatedSnowPressure = 0;
            adjustedSnowPressure = 0;
            return;
        }

        bool isPart4Farm = LoadingStandardProperties.IsPart4Farm;
        bool isPart4Commercial = LoadingStandardProperties.IsPart4Commercial;
        bool isPart4 = LoadingStandardProperties.IsPart4;
        NBCCSnowPressureCoefficients snowPressureCoefficients;

        // Both branches take the same three steps in order: coefficients from the polygon, the
        // calculated pressure from those coefficients, then the adjusted pressure from the
        // calculated one.
        if (LoadingStandardProperties.IsNBCC2025OrLater)
        {
            // Use NBCC 2025 calculator
            var calculator = NBCC2025SnowPressureCalculator.Create(LoadingStandardProperties);
            snowPressureCoefficients = calculator.CalculatePressureCoefficients(LoadingCaseType.Balanced, Unbalanced.UnbalancedZoneTypeIndicator.RoofParallel, isPart4, polygon);
            calculatedSnowPressure = calculator.CalculateSnowPressure(snowPressureCoefficients);
            adjustedSnowPressure = calculator.AdjustSnowPressure(calculatedSnowPressure);
        }
        else
        {
            // Use legacy NBCC calculator
            bool isPart4Commercial2015 = LoadingStandardProperties.IsPart4Commercial2015;
            var calculator = NBCCSnowPressureCalculator.Create(LoadingStandardProperties);
            snowPressureCoefficients = calculator.CalculatePressureCoefficients(LoadingCaseType.Balanced, isPart4, isPart4Commercial2015, polygon);
            calculatedSnowPressure = calculator.CalculateSnowPressure(snowPressureCoefficients);
            adjustedSnowPressure = calculator.AdjustSnowPressure(calculatedSnowPressure);
        }

        // Every call overwrites the Cw held on the shared properties with this zone's value, so
        // the zone calculated last decides what is stored.
        LoadingStandardProperties.WindExposureFactor = snowPressureCoefficients.Cw;
    }

    /// <summary>
    /// Returns 0 when no balanced case matches the configured snow case type; otherwise it reruns
    /// the full calculation and drops the calculated value.
    /// </summary>
    public float GetAdjustedSnowPressure()
    {
        float calculatedSnowPressure = 0;
        float adjustedSnowPressure = 0;

        if (GetPressureCase(LoadingStandardProperties.GetPressureModeConfiguration().SnowPressureCaseType) is NBCCBalancedSnowPressureCase pressureCase)
        {
            Polygon3DImmutable polygon = pressureCase.Polygon;
            PressureZoneType zoneType = pressureCase.NBCCBalancedSnowZoneType;

            CalculatePreasures(polygon, zoneType, out calculatedSnowPressure, out adjustedSnowPressure);
        }

        return adjustedSnowPressure;

    }
    /// <summary>
    /// Same lookup and calculation as GetAdjustedSnowPressure, but returns the pressure before
    /// adjustment; 0 when no balanced case matches.
    /// </summary>
    public float GetCalculatedSnowPressure()
    {
        float calculatedSnowPressure = 0;
        float adjustedSnowPressure = 0;

        if (GetPressureCase(LoadingStandardProperties.GetPressureModeConfiguration().SnowPressureCaseType) is NBCCBalancedSnowPressureCase pressureCase)
        {
            Polygon3DImmutable polygon = pressureCase.Polygon;
            PressureZoneType zoneType = pressureCase.NBCCBalancedSnowZoneType;

            CalculatePreasures(polygon, zoneType, out calculatedSnowPressure, out adjustedSnowPressure);
        }

        return calculatedSnowPressure;

    }

    /// <summary>
    /// Registers the balanced line ID enum for the snow zone family, with dark blue and light steel
    /// blue as the default colors of its Zone entry, and always returns true.
    /// </summary>
    public override bool RegisterLocalMaskEnums()
    {
        Types.RegisterEntityEnum(FamilyType.SnowZone, typeof(NBCCBalancedSnowZoneLineID));
        Types.RegisterDefaultColorStyle(FamilyType.SnowZone, NBCCBalancedSnowZoneLineID.Zone, Color.DarkBlue, Color.LightSteelBlue);
        return true;
    }
    #region INBCCBalancedSnowZoneEntity Members

    /// <summary>
    /// Explicit interface member, reachable only through IBalancedSnowZone; each read recomputes
    /// the adjusted pressure.
    /// </summary>
    float IBalancedSnowZone.UniformSnowLoadPressure
    {
        get { return GetAdjustedSnowPressure(); }
    }

    #endregion
}
