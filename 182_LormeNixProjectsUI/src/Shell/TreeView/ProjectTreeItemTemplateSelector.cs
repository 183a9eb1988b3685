using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Fusion.Resources;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;

namespace LormeNix.Projects.UI.Shell.TreeView
{
    /// <summary>
    /// This class is used to provide the correct DataTemplate for a TreeView node.
    /// </summary>
    /// <remarks>
    /// This DataTemplateSelector will select a DataTemplate from a dictionary resource
    /// to render a given node depending on its ViewModel type, or if the ViewModel is a
    /// GroupingViewModel or GroupViewModel - then based upon the enumeration value of the
    /// Name (GroupingViewModel) or GroupType (GroupViewModel) property.
    /// </remarks>
    public class ProjectTreeItemTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Initializes an instance of this class.
        /// </summary>
        public ProjectTreeItemTemplateSelector()
        {
        }

        /// <inheritdoc/>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Selection list groupings are excluded so they fall through to the default choice
            // instead of being looked up by name, which would need a map entry for their names.
            if (item is GroupingViewModel grouping && !(item is SelectionListGroupingViewModel))
            {
                return SelectTemplateByKey(grouping.Name, container);
            }

            if (item is GroupViewModel group)
            {
                return SelectTemplateByKey(group.GroupType, container);
            }

            // All other nodes get the base result, which is null unless the container supplies a
            // template some other way.
            return base.SelectTemplate(item, container);
        }

        /// <summary>
        /// Find the corresponding DataTemplate resource for a given dictionary key.
        /// </summary>
        /// <param name="key">The dictionary key to find the matching resource for.</param>
        /// <param name="container">The container that should have reference to needed resources.</param>
        /// <returns>The matching DataTemplate if found, otherwise null.</returns>
        private DataTemplate SelectTemplateByKey(object key, DependencyObject container)
        {
            // The indexer throws KeyNotFoundException for a key absent from the map, so every
            // grouping name and group type that reaches this method needs an entry; a miss does
            // not fall back to null or the default template.
            return FindResource(container, _resourceMap[key]);
        }

        /// <summary>
        /// Locates a DataTemplate resource from a given dependency object container.
        /// </summary>
        /// <param name="container">The dependency object container to try and find the resource from.</param>
        /// <param name="resourceKey">The desired resource key.</param>
        /// <returns>The matching DataTemplate if found, otherwise null.</returns>
        private static DataTemplate FindResource(DependencyObject container, object resourceKey)
        {
            // The cast throws if the container is not a FrameworkElement, and FindResource throws
            // when the key is found nowhere up the tree; only a resource of another type yields
            // null here.
            return ((FrameworkElement)container).FindResource(resourceKey) as DataTemplate;
        }

        /// <summary>
        /// Initializes and creates a dictionary resource map between grouping and group types
        /// and their associated resource keys for easy look-up.
        /// </summary>
        /// <returns>A dictionary representing a resource map between grouping and group types and their associated resource keys.</returns>
        private static Dictionary<object, string> CreateResourceMap()
        {
            // Grouping names and group types share one dictionary keyed by object; equal keys of
            // different types stay distinct, but a duplicate key would throw when the map is
            // built.
            return new Dictionary<object, string>
            {
                { Resource.ProjectTreeGroup_Deliveries, "_deliveriesDataTemplate" },
                { Resource.ProjectTreeGroup_Production, "_productionDataTemplate" },
                { Resource.ProjectTreeGroup_InvoiceGroups, "_invoiceGroupsDataTemplate" },
                { Resource.ProjectTreeGroup_DeliveryGroups, "_deliveryGroupsDataTemplate" },
                { Resource.ProjectTreeGroup_ProductionGroups, "_productionGroupsDataTemplate" },
                { Resource.ProjectTreeGroup_Packs, "_packsDataTemplate" },
                { Resource.ProjectTreeGroup_SupplierGroups, "_supplierGroupsDataTemplate" },
                { GroupType.ProjectDeliveryGroup, "_projectDeliveryGroupDataTemplate" },
                { GroupType.ProjectProductionGroup, "_projectProductionGroupDataTemplate" },
                { GroupType.StructureDeliveryGroup, "_structureDeliveryGroupDataTemplate" },
                { GroupType.StructureProductionGroup, "_structureProductionGroupDataTemplate" },
                { GroupType.BandingPack, "_bandingPackDataTemplate" },
                { GroupType.Invoice, "_invoiceGroupDataTemplate" },
                { GroupType.SupplierGroup, "_supplierGroupDataTemplate" },
            };
        }

        /// <summary>
        /// A resource map lookup table containing the respective resource
        /// keys by grouping/group type.
        /// </summary>
        private readonly Dictionary<object, string> _resourceMap = CreateResourceMap();
    }
}
