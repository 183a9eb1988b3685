/*
 * Ties one roof polygon to the balanced snow load case. It reports the balanced case and zone
 * types, and when the base class asks for zone divisions it hands the NBCC properties and the
 * polygon to the balanced zone type, which returns one division holding the calculated pressures.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Engineering.BuildingCode.NBCC;
using LormeNix.DisplayProperties;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.ServiceInterfaces;

namespace Daldaren.LoadingStandards.NBCC.Snow.Balanced;

[Serializable]
internal sealed class NBCCBalancedSnowPressureCase : Daldaren.ServiceInterfaces.PressureCase
{
    public NBCCBalancedSnowPressureCase(Polygon3DImmutable polygon, LoadingStandardPropertiesNBCC loadingStandardProperties)
    : base(polygon, loadingStandardProperties)
    {
    }

    // Serialization ctor
    private NBCCBalancedSnowPressureCase(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    public override IPressureCaseType PressureCaseType
    {
        get { return NBCCPressureCaseType; }
    }

    /// <summary>
    /// Returns the one shared NBCCBalancedSnowZoneType instance, so every balanced case reports the
    /// same zone type object.
    /// </summary>
    public override IPressureZoneType PressureZoneType
    {
        get { return this.NBCCBalancedSnowZoneType; }
    }

    public PressureCaseType NBCCPressureCaseType
    {
        get { return NBCCBalancedSnowPressureCaseType.GetInstance(); }
    }

    public NBCCBalancedSnowZoneType NBCCBalancedSnowZoneType
    {
        get { return NBCCBalancedSnowZoneType.GetInstance(); }
    }

    protected override IEnumerable<IPressureZoneDivision> CreatePressureZoneDivisions()
    {
        return this.NBCCBalancedSnowZoneType.CreatePressureZoneDivisions(NBCCLoadingStandardProps, this.Polygon);
    }

    /// <summary>
    /// Null when the stored properties are not LoadingStandardPropertiesNBCC, because the cast uses
    /// as.
    /// </summary>
    private LoadingStandardPropertiesNBCC? NBCCLoadingStandardProps
    {
        get { return LoadingStandardProperties as LoadingStandardPropertiesNBCC; }
    }
}
