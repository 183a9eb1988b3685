using System;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.ASCE;

namespace Daldaren.LoadingStandards.ASCE
{
    /// <summary>
    /// Property-grid adapter over the ASCE properties for the wind mode: the wind direction whose
    /// zones are shown (the eight compass directions when eight are considered, else the four
    /// cardinal ones).
    /// </summary>
    public class DisplayASCEWindModeProperties : DisplayPropertiesBase
    {
        private readonly ASCEProperties properties;

        public DisplayASCEWindModeProperties(ASCEProperties loadingStandardProperties)
        {
            if (loadingStandardProperties == null) throw new ArgumentNullException(nameof(loadingStandardProperties));
            properties = loadingStandardProperties;
        }

        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(120)]
        [LocDisplayName(Strings.ID.WindDirectionDescriptionID)]
        [LocDescription(Strings.ID.WindDirectionDescriptionIDLong)]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker WindDirection
        {
            get
            {
                var directions = properties.Directions == NumberOfWindDirections.Eight ? DirectionUtils.GetCardinalsAndOrdinals() : DirectionUtils.GetCardinals();
                return new EnumPicker(properties.GetPressureModeConfiguration().WindModeWindDirection, directions);
            }
            set
            {
                properties.GetPressureModeConfiguration().WindModeWindDirection = (Direction)value.CurrentData;
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyName { get { return DisplayPropertyTypeName; } }

        [Browsable(false)]
        public override string DisplayPropertyTypeName { get { return typeof(DisplayASCEWindModeProperties).ToString(); } }
    }
}
