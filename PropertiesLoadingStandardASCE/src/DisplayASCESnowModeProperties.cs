using System;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.ASCE;

namespace Daldaren.LoadingStandards.ASCE
{
    /// <summary>
    /// Property-grid adapter over the ASCE properties for the snow mode: the snow case shown
    /// (balanced or unbalanced; the ASCE design method only) and, for the unbalanced case, its wind
    /// direction (the four cardinal ones).
    /// </summary>
    public class DisplayASCESnowModeProperties : DisplayPropertiesBase
    {
        private readonly ASCEProperties properties;

        public DisplayASCESnowModeProperties(ASCEProperties loadingStandardProperties)
        {
            if (loadingStandardProperties == null) throw new ArgumentNullException(nameof(loadingStandardProperties));
            properties = loadingStandardProperties;
        }

        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [Browsable(false)]
        public bool IsAsceSnowDesignMethod { get { return properties.SnowDesignMethod == SnowDesignMethod.ASCE; } }

        [Browsable(false)]
        public bool IsUnbalancedSnowLoadClassification
        {
            get { return IsAsceSnowDesignMethod && properties.GetPressureModeConfiguration().SnowLoadingCase == LoadingCaseType.Unbalanced; }
        }

        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(115)]
        [LocDisplayName(Strings.ID.SnowCaseDescriptionID)]
        [LocDescription(Strings.ID.SnowCaseDescriptionIDLong)]
        [DynamicBrowsable("IsAsceSnowDesignMethod")]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker SnowLoadingCase
        {
            get { return new EnumPicker(properties.GetPressureModeConfiguration().SnowLoadingCase, new Enum[] { LoadingCaseType.Balanced, LoadingCaseType.Unbalanced }); }
            set { properties.GetPressureModeConfiguration().SnowLoadingCase = (LoadingCaseType)value.CurrentData; }
        }

        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(120)]
        [LocDisplayName(Strings.ID.WindDirectionDescriptionID)]
        [LocDescription(Strings.ID.WindDirectionDescriptionIDLong)]
        [DynamicBrowsable("IsUnbalancedSnowLoadClassification")]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker WindDirection
        {
            get { return new EnumPicker(properties.GetPressureModeConfiguration().UnbalancedSnowWindDirection, DirectionUtils.GetCardinals()); }
            set { properties.GetPressureModeConfiguration().UnbalancedSnowWindDirection = (Direction)value.CurrentData; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName { get { return DisplayPropertyTypeName; } }

        [Browsable(false)]
        public override string DisplayPropertyTypeName { get { return typeof(DisplayASCESnowModeProperties).ToString(); } }
    }
}
