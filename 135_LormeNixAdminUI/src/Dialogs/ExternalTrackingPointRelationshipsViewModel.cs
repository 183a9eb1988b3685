/*
 * Builds the rows that show how a facility's tracking points relate to production tracking points.
 * Items from two selection-list categories are gathered, each sorted by ItemOrder, with the
 * production-file-delivery items first. Each item gives one row per matching tracking point
 * facility, or one bare row if nothing matches. The finished list is exposed as Relationships.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.TrackingPoints;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.ManagerBC;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Admin.UI.Dialogs
{
    public class ExternalTrackingPointRelationshipsViewModel : EmptyViewModel
    {
        private readonly List<ExternalTrackingPointRelationship> _relationships;

        public ExternalTrackingPointRelationshipsViewModel(Facility facility, IEnumerable<TrackingPointDefinitionGroup> trackingPointGroups)
        {
            List<ApplicationSelectionListItem> listItems = new List<ApplicationSelectionListItem>();
            listItems.AddRange(
                ApplicationSelectionListItemManagerBC
                    .GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.ProductionFileDeliveryTrackingPoint, false)
                    .OrderBy(asli => asli.ItemOrder));
            listItems.AddRange(
                ApplicationSelectionListItemManagerBC
                    .GetAllApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.ExternalTrackingPointType)
                    .OrderBy(asli => asli.ItemOrder));

            _relationships = new List<ExternalTrackingPointRelationship>();

            TrackingPointDefinitionManagerBC tpdbc = ManagerBCMapper.Instance.GetManagerBC<TrackingPointDefinitionManagerBC, TrackingPointDefinition>();
            // Rows follow list-item order, and within each item they follow the order of the
            // facility's TrackingPointFacilities collection.
            foreach (ApplicationSelectionListItem listItem in listItems)
            {
                // Matching is by ProductionTrackingPointId equal to the list item's id. The query
                // is lazy and is enumerated once by Any and again by the loop.
                IEnumerable<TrackingPointFacility> trackingPointFacilities =
                    facility.TrackingPointFacilities.Where(tpf => tpf.ProductionTrackingPointId == listItem.Id);
                if (trackingPointFacilities.Any())
                {
                    bool first = true;
                    foreach (TrackingPointFacility trackingPointFacility in trackingPointFacilities)
                    {
                        // The level comes from the group that the definition manager resolves from
                        // the groups passed in.
                        TrackingPointDefinitionGroup group = tpdbc.GetTrackingPointDefinitionGroup(trackingPointFacility.TrackingPointDefinition, trackingPointGroups);
                        // Only the first row of an item carries its value. An item with two
                        // matches A and B yields (item, level, A) and (empty, level, B), which
                        // groups them under one name.
                        _relationships.Add(
                            new ExternalTrackingPointRelationship(first ? listItem.Value : string.Empty, group.BusinessObjectType, trackingPointFacility.TrackingPointDefinition.Name));
                        first = false;
                    }
                }
                else
                {
                    // An unmatched item still gets a row, with a null level and an empty tracking
                    // point name.
                    _relationships.Add(new ExternalTrackingPointRelationship(listItem.Value, null, string.Empty));
                }
            }
        }

        public IEnumerable<ExternalTrackingPointRelationship> Relationships
        {
            get { return _relationships; }
        }
    }
}
