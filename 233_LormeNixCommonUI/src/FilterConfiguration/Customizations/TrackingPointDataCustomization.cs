/*
 * Adjusts grid column editors for two tracking point properties. The date column is limited to
 * Mondays when its dynamic data marks it as week commencing, and the selection list column accepts
 * null input. Other properties are left unchanged.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using System;

namespace LormeNix.Common.UI.FilterConfiguration.Customizations
{
    public sealed class TrackingPointDataCustomization : IGridColumnDataCustomization
    {
        private readonly ITrackingPointDynamicDataProvider _trackingPointDynamicDataProvider;

        /// <summary>
        /// The provider is stored as given and is used only for the date property.
        /// </summary>
        public TrackingPointDataCustomization(ITrackingPointDynamicDataProvider trackingPointDynamicDataProvider)
        {
            _trackingPointDynamicDataProvider = trackingPointDynamicDataProvider;
        }

        public void Customize(IBusinessPropertyGridColumnData columnData)
        {
            BusinessPropertyMetadata bpm = columnData.Property;

            if (bpm.Id == Metadata.TrackingPointBusinessPropertyDate)
            {
                TrackingPointDynamicData data = _trackingPointDynamicDataProvider.GetTrackingPointDynamicData(bpm);
                // A null data object, or a flag that is not true, leaves any date selectable.
                if (data != null && data.IsWeeklyCommencing == true)
                {
                    columnData.DateFilter = (date) => date.DayOfWeek == DayOfWeek.Monday;
                }
            }
            else if (bpm.Id == Metadata.TrackingPointBusinessPropertySelectionList)
            {
                columnData.AllowNullInput = true;
            }
        }
    }
}
