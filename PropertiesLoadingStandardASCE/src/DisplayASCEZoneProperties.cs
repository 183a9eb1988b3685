using System;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;

namespace Daldaren.LoadingStandards.ASCE
{
    /// <summary>
    /// Property-grid adapter of an ASCE snow or wind zone: its zone kind and its area. No editable
    /// settings sit behind a zone.
    /// </summary>
    [Serializable]
    public class DisplayASCEZoneProperties : DisplayPropertiesBase
    {
        private readonly IPressureZoneType zoneType;
        private readonly float zoneArea;

        public DisplayASCEZoneProperties(IPressureZoneType zoneType, float zoneArea)
        {
            if (zoneType == null) throw new ArgumentNullException(nameof(zoneType));
            this.zoneType = zoneType;
            this.zoneArea = zoneArea;
        }

        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            return null;
        }

        [CategorySortHint(Strings.ID.CategoryIDZone, 2)]
        [SortHint(5)]
        [LocDisplayName(Strings.ID.DisplayZoneTypeDescriptionID)]
        [LocDescription(Strings.ID.DisplayZoneTypeDescriptionIDLong)]
        [ReadOnly(true)]
        public string DisplayZoneType
        {
            get { return zoneType.Description; }
        }

        [CategorySortHint(Strings.ID.CategoryIDZone, 2)]
        [SortHint(10)]
        [LocDisplayName(Strings.ID.EU_PG_UnfactSnowZoneArea)]
        [LocDescription(Strings.ID.EU_PG_UnfactSnowZoneAreaDesc)]
        [ReadOnly(true)]
        public Area ZoneArea
        {
            get { return new Area(zoneArea); }
        }

        [Browsable(false)]
        public override string DisplayPropertyName { get { return typeof(DisplayASCEZoneProperties).ToString(); } }

        [Browsable(false)]
        public override string DisplayPropertyTypeName { get { return DisplayPropertyName; } }
    }
}
