using System;
using System.ComponentModel;

// The label settings of the dimensions of a truss's elevation, with the wrapper the job makes and
// the settings grid shows them by (the truss reports of part 186 read whether the dimensions follow
// the span). Written on the pattern of the other label settings wrappers.
namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    [Browsable(false)]
    public class DisplayTrussElevationDimensionLabelSettings : DisplayLabelSettingsBase
    {
        public DisplayTrussElevationDimensionLabelSettings()
        {
            ContainedProps = new TrussElevationDimensionLabelSettings();
        }

        /// <summary>Settings that hold a copy of the given ones.</summary>
        public DisplayTrussElevationDimensionLabelSettings(TrussElevationDimensionLabelSettings settings)
        {
            ContainedProps = new TrussElevationDimensionLabelSettings(settings);
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return "Truss Elevation Dimension Label Settings"; }
        }
    }
}
