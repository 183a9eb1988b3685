/*
 * View contract for configuring tracking points, through which the view model asks the view to
 * expand one or all definition groups, select a tracking definition, and show or hide four
 * optional grid columns.
 */
using LormeNix.Administration.BusinessEntities.TrackingPoints;

namespace LormeNix.Admin.UI.FacilityConfig.Scheduling
{
    public interface IConfigureTrackingPoints
    {
        ConfigureTrackingPointsViewModel ViewModel { get; set; }

        void ExpandGroup(TrackingPointDefinitionGroup group);

        void ExpandAllGroups();

        void SetSelectedItem(ITrackingDefinition trackingDefinition);

        void SetResubmitterColumn(bool isColumnVisible);
        void SetRestrictorColumn(bool isColumnVisible);
        void SetItemLevelDWMappingColumn(bool isColumnVisible);
        void SetStructureLevelDWMappingColumn(bool isColumnVisible);
    }
}
