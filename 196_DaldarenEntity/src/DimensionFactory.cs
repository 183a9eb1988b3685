using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

// The dimension's factory and label settings lookup, which no part holds (written from the callers
// in this part and part 204).
namespace Daldaren.Entity
{
    public static class DimensionFactory
    {
        /// <summary>
        /// A new dimension with the given properties and format.
        /// </summary>
        public static IDimensionEntity NewInstance(DimensionPropertiesBase properties, DimensionFormat format)
        {
            return new DimensionEntity { Properties = properties, DimensionFormat = format };
        }
    }

    public static class DimensionUtilities
    {
        /// <summary>
        /// The label settings of a dimension drawn in a truss or panel elevation: the offset
        /// settings for the offset formats, else the dimension settings. Other views and categories
        /// have none (null).
        /// </summary>
        public static System.Type GetDimensionLabelSettingsType(DimensionFormat format, ViewType viewType, LabelSettingCategory? category)
        {
            if ((viewType & ViewType.Elevation) == 0)
                return null;
            bool offset = format == DimensionFormat.OffsetInside || format == DimensionFormat.OffsetOutside;
            switch (category)
            {
                case LabelSettingCategory.TrussElevation:
                    return offset ? typeof(TrussElevationDimensionOffsetLabelSettings) : typeof(TrussElevationDimensionLabelSettings);
                case LabelSettingCategory.PanelElevation:
                    return offset ? typeof(PanelElevationDimensionOffsetLabelSettings) : typeof(PanelElevationDimensionLabelSettings);
                default:
                    return null;
            }
        }
    }
}
