/*
 * Builds one balanced snow zone for each roof envelope polygon. Each zone gets a single new
 * balanced pressure case over that same polygon, along with the polygon's supporters.
 */
using System;
using System.Collections.Generic;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.LoadingStandards.NBCC.Snow;
using Daldaren.LoadingStandards.NBCC.Snow.Balanced;
using Daldaren.LoadingStandards.NBCC;

namespace Daldaren.LoadingStandards.NBCC.Snow.Balanced;

public sealed class NBCCBalancedSnowZoneFactory : NBCCPressureZoneFactory<SnowZoneEntity>
{
    public NBCCBalancedSnowZoneFactory(LoadingStandardPropertiesNBCC properties)
        : base(properties)
    {
    }

    protected override IEnumerable<SnowZoneEntity> CreateRoofZones(IEnumerable<IRoofEnvelopePolygon> envelopePolygons)
    {
        var zones = new List<SnowZoneEntity>();

        foreach (IRoofEnvelopePolygon envelopePolygon in envelopePolygons)
        {
            // An exception while building one polygon's zone is caught and discarded, so that
            // polygon gets no zone and the loop moves on; the returned list can therefore hold
            // fewer zones than there were polygons.
            try
            {
                var pressureCases = new[] { new NBCCBalancedSnowPressureCase(envelopePolygon.Polygon, LoadingStandardProperties) };
                SnowZoneEntity snowZone = new NBCCBalancedSnowZoneEntity(envelopePolygon.Polygon, LoadingStandardProperties, pressureCases, envelopePolygon.Supporters);
                zones.Add(snowZone);
            }

            catch (Exception)
            {
			}
		}

        return zones;
    }
}
