/*
 * Builds the editable tree behind an item-summary-values settings dialog. The constructor clones
 * the incoming configuration, then builds a flat list of ItemSummaryValueConfigurationNode rows:
 * three non-configurable headers (structure, production group, delivery group), each followed by
 * check rows linked to it through ParentId. Each check row is seeded from one boolean on the clone
 * and carries a lambda that writes the row's new IsCalculated value back to that same boolean. The
 * clone therefore stays current as rows are toggled. OkCommand asks to close with true, and the
 * edited values are read from EditedItemSummaryValuesConfiguration.
 */
using System.Collections.Generic;

using Prism.Commands;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Admin.UI.SystemConfig
{
    /// <summary>
    /// The only state is the clone, the node list and the command. Nothing here rebuilds the nodes
    /// after construction, so ConfigurationNodes always reflects the clone it was built from.
    /// </summary>
    public class ItemSummaryValuesConfigurationViewModel : EmptyViewModel
    {
        /// <summary>
        /// Created in the constructor after the nodes exist. It is built with no canExecute
        /// predicate, so Prism treats it as always executable.
        /// </summary>
        private readonly DelegateCommand _okCommand = default;
        /// <summary>
        /// The working copy that every check row's updater writes into. Because the field is
        /// readonly, the lambdas captured in BuildConfigurationNodes target this one instance for
        /// the view model's whole lifetime.
        /// </summary>
        private readonly ItemSummaryValuesConfiguration _editedItemSummaryValuesConfiguration = default;
        /// <summary>
        /// A flat list in display order. Headers carry ParentId 0 and children point at their
        /// header's Id. Only BuildConfigurationNodes assigns it.
        /// </summary>
        private List<ItemSummaryValueConfigurationNode> _configurationNodes = default;

        /// <summary>
        /// The argument is used only once, to make the clone. Every later read and write in this
        /// class goes through the clone, never through the argument reference.
        /// </summary>
        public ItemSummaryValuesConfigurationViewModel(ItemSummaryValuesConfiguration itemSummaryValuesConfiguration)
        {
            // This must run before BuildConfigurationNodes. The node builder reads starting values
            // from this field and its lambdas write into it, so building first would hit a
            // NullReferenceException on the first property read.
            _editedItemSummaryValuesConfiguration = itemSummaryValuesConfiguration.Clone();

            BuildConfigurationNodes();

            // OK only requests closing and does no validation or copying. The clone has already
            // been updated row by row as each IsCalculated changed.
            _okCommand = new DelegateCommand(OnOK);
        }

        public System.Windows.Input.ICommand OkCommand => _okCommand;

        /// <summary>
        /// The clone already holds every toggle made so far. Reading it before OK also shows
        /// in-progress edits, because there is no separate commit step.
        /// </summary>
        public ItemSummaryValuesConfiguration EditedItemSummaryValuesConfiguration => _editedItemSummaryValuesConfiguration;

        /// <summary>
        /// Returns the live list, so a caller that adds or removes items changes what the view
        /// model holds. A List raises no collection-change events, so a bound view would not see
        /// such changes.
        /// </summary>
        public List<ItemSummaryValueConfigurationNode> ConfigurationNodes => _configurationNodes;

        /// <summary>
        /// All Ids come from one running counter, so each node's Id equals its 1-based position in
        /// the list. Tracing the counter: the structure header gets 1 and its 19 children get 2 to
        /// 20. The production-group header gets 21 and its 11 children get 22 to 32. The
        /// delivery-group header gets 33 and its 9 children get 34 to 42, for 42 nodes in total.
        /// Inserting or removing a row shifts every later Id and ParentId together, so the tree
        /// shape holds but specific Id numbers change.
        /// </summary>
        private void BuildConfigurationNodes()
        {
            // The list is replaced rather than cleared, so a second call would produce a new list
            // while the old one keeps its nodes. As written, only the constructor calls this
            // method.
            _configurationNodes = new List<ItemSummaryValueConfigurationNode>();

            // The counter starts at 1, so no node ever receives Id 0. That lets ParentId 0 mark
            // the top-level headers unambiguously.
            var nodeIdCntr = 1;

            // Post-increment: the header takes the current value (1) and the counter moves to 2
            // for the first child. The other two headers follow the same pattern.
            var structureTotalsId = nodeIdCntr++;
            // Header rows pass isConfigurable false, isCalculated false and a null updater. Even
            // if a view toggled one, nothing would be written to the configuration.
            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(structureTotalsId, 0, false,
                Administration.Resources.Resource.BusinessObjectType_Structure, false, null));

            // Every child row has the same shape: the next Id, this group's header as parent,
            // configurable true, a label, the clone's current boolean as the starting state, and a
            // lambda assigning the new value to that same property. The read and the write must
            // name the same property; pairing them wrongly would show one setting but change
            // another. Here the Area label maps to StructureTotalArea, with id 2.
            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_Area, _editedItemSummaryValuesConfiguration.StructureTotalArea,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureTotalArea = newValue; }));

            // Label resources are shared across groups, so Name is not unique in the list. Only Id
            // and ParentId tell this structure nominal-volume row (id 3) apart from the
            // production-group row (id 22) and the delivery-group row (id 34).
            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_NominalVolume,
                    _editedItemSummaryValuesConfiguration.StructureTotalComponentNominalVolume,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureTotalComponentNominalVolume = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_LinealLength, _editedItemSummaryValuesConfiguration.StructureTotalLength,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureTotalLength = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalComponentQuantity, _editedItemSummaryValuesConfiguration.StructureTotalComponentQuantity,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureTotalComponentQuantity = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalNumberOfUniqueDesigns, _editedItemSummaryValuesConfiguration.StructureTotalNumberOfUniqueDesigns,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureTotalNumberOfUniqueDesigns = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalComponentLumberPieces, _editedItemSummaryValuesConfiguration.StructureTotalComponentLumberPieces,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureTotalComponentLumberPieces = newValue; }));

            // Shipping height and length each come in a regular and an alternate form. All four
            // are separate properties, and they appear in this same order in every group.
            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_MaximumComponentShippingHeight,
                    _editedItemSummaryValuesConfiguration.StructureMaximumComponentShippingHeight,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureMaximumComponentShippingHeight = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_MaximumComponentShippingLength,
                    _editedItemSummaryValuesConfiguration.StructureMaximumComponentShippingLength,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureMaximumComponentShippingLength = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_MaximumComponentAlternateShippingHeight,
                    _editedItemSummaryValuesConfiguration.StructureMaximumComponentAlternateShippingHeight,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureMaximumComponentAlternateShippingHeight = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_MaximumComponentAlternateShippingLength,
                    _editedItemSummaryValuesConfiguration.StructureMaximumComponentAlternateShippingLength,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureMaximumComponentAlternateShippingLength = newValue; }));

            // The TotalWeight label is bound to the ItemWeight property, here and in both other
            // groups.
            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalWeight, _editedItemSummaryValuesConfiguration.StructureTotalItemWeight,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureTotalItemWeight = newValue; }));

            // The plate, lumber and labor cost rows, and the loose-item cost row after them, exist
            // only under the structure header. The other groups have no cost settings.
            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalComponentPlateCost, _editedItemSummaryValuesConfiguration.StructureTotalComponentPlateCost,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureTotalComponentPlateCost = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalComponentLumberCost, _editedItemSummaryValuesConfiguration.StructureTotalComponentLumberCost,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureTotalComponentLumberCost = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalComponentLaborCost, _editedItemSummaryValuesConfiguration.StructureTotalComponentLaborCost,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureTotalComponentLaborCost = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalLooseItemCost, _editedItemSummaryValuesConfiguration.StructureTotalLooseItemCost,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureTotalLooseItemCost = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalComponentPlateWeight, _editedItemSummaryValuesConfiguration.StructureTotalComponentPlateWeight,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureTotalComponentPlateWeight = newValue; }));

            // EWP length, like area, lineal length and loose-item cost, appears only in the
            // structure group.
            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalEWPLength, _editedItemSummaryValuesConfiguration.StructureTotalEWPLength,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureTotalEWPLength = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalWorkUnits, _editedItemSummaryValuesConfiguration.StructureTotalWorkUnits,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureTotalWorkUnits = newValue; }));

            // This is the last structure child, with id 20, and the counter now stands at 21 for
            // the next header. Special-order quantity appears again under the delivery group but
            // not under the production group.
            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, structureTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalSpecialOrderItemQuantity, _editedItemSummaryValuesConfiguration.StructureTotalSpecialOrderItemQuantity,
                    newValue => { _editedItemSummaryValuesConfiguration.StructureTotalSpecialOrderItemQuantity = newValue; }));

            // This header takes 21, so the production-group children run from 22 to 32.
            var productionGroupTotalsId = nodeIdCntr++;
            // The second root also has ParentId 0. It is added after all structure children, so
            // the flat list keeps its header-then-children order.
            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(productionGroupTotalsId, 0, false,
                Administration.Resources.Resource.BusinessObjectType_StructureProductionGroup, false, null));

            // The production group offers 11 settings, all of which also appear under the
            // structure header. It has no area, lineal or EWP length, costs, or special-order
            // quantity.
            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, productionGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_NominalVolume,
                    _editedItemSummaryValuesConfiguration.ProductionGroupTotalComponentNominalVolume,
                    newValue => { _editedItemSummaryValuesConfiguration.ProductionGroupTotalComponentNominalVolume = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, productionGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalComponentQuantity, _editedItemSummaryValuesConfiguration.ProductionGroupTotalComponentQuantity,
                    newValue => { _editedItemSummaryValuesConfiguration.ProductionGroupTotalComponentQuantity = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, productionGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalNumberOfUniqueDesigns, _editedItemSummaryValuesConfiguration.ProductionGroupTotalNumberOfUniqueDesigns,
                    newValue => { _editedItemSummaryValuesConfiguration.ProductionGroupTotalNumberOfUniqueDesigns = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, productionGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalComponentLumberPieces, _editedItemSummaryValuesConfiguration.ProductionGroupTotalComponentLumberPieces,
                    newValue => { _editedItemSummaryValuesConfiguration.ProductionGroupTotalComponentLumberPieces = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, productionGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_MaximumComponentShippingHeight,
                    _editedItemSummaryValuesConfiguration.ProductionGroupMaximumComponentShippingHeight,
                    newValue => { _editedItemSummaryValuesConfiguration.ProductionGroupMaximumComponentShippingHeight = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, productionGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_MaximumComponentShippingLength,
                    _editedItemSummaryValuesConfiguration.ProductionGroupMaximumComponentShippingLength,
                    newValue => { _editedItemSummaryValuesConfiguration.ProductionGroupMaximumComponentShippingLength = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, productionGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_MaximumComponentAlternateShippingHeight,
                    _editedItemSummaryValuesConfiguration.ProductionGroupMaximumComponentAlternateShippingHeight,
                    newValue => { _editedItemSummaryValuesConfiguration.ProductionGroupMaximumComponentAlternateShippingHeight = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, productionGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_MaximumComponentAlternateShippingLength,
                    _editedItemSummaryValuesConfiguration.ProductionGroupMaximumComponentAlternateShippingLength,
                    newValue => { _editedItemSummaryValuesConfiguration.ProductionGroupMaximumComponentAlternateShippingLength = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, productionGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalComponentPlateWeight, _editedItemSummaryValuesConfiguration.ProductionGroupTotalComponentPlateWeight,
                    newValue => { _editedItemSummaryValuesConfiguration.ProductionGroupTotalComponentPlateWeight = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, productionGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalWorkUnits, _editedItemSummaryValuesConfiguration.ProductionGroupTotalWorkUnits,
                    newValue => { _editedItemSummaryValuesConfiguration.ProductionGroupTotalWorkUnits = newValue; }));

            // This is the last production child, with id 32. The order here differs from the
            // structure group, where total weight comes before plate weight and work units.
            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, productionGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalWeight, _editedItemSummaryValuesConfiguration.ProductionGroupTotalItemWeight,
                    newValue => { _editedItemSummaryValuesConfiguration.ProductionGroupTotalItemWeight = newValue; }));

            // This header takes 33, so the delivery-group children run from 34 to 42.
            var deliveryGroupTotalsId = nodeIdCntr++;
            // The third and last root. Like the other headers, it reads nothing from the
            // configuration and writes nothing to it.
            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(deliveryGroupTotalsId, 0, false,
                Administration.Resources.Resource.BusinessObjectType_StructureDeliveryGroup, false, null));

            // The delivery group carries 9 settings. It drops lumber pieces, plate weight and work
            // units, which the production group has, and keeps special-order quantity, which the
            // production group lacks.
            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, deliveryGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_NominalVolume,
                    _editedItemSummaryValuesConfiguration.DeliveryGroupTotalComponentNominalVolume,
                    newValue => { _editedItemSummaryValuesConfiguration.DeliveryGroupTotalComponentNominalVolume = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, deliveryGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalComponentQuantity, _editedItemSummaryValuesConfiguration.DeliveryGroupTotalComponentQuantity,
                    newValue => { _editedItemSummaryValuesConfiguration.DeliveryGroupTotalComponentQuantity = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, deliveryGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalNumberOfUniqueDesigns, _editedItemSummaryValuesConfiguration.DeliveryGroupTotalNumberOfUniqueDesigns,
                    newValue => { _editedItemSummaryValuesConfiguration.DeliveryGroupTotalNumberOfUniqueDesigns = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, deliveryGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_MaximumComponentShippingHeight,
                    _editedItemSummaryValuesConfiguration.DeliveryGroupMaximumComponentShippingHeight,
                    newValue => { _editedItemSummaryValuesConfiguration.DeliveryGroupMaximumComponentShippingHeight = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, deliveryGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_MaximumComponentShippingLength,
                    _editedItemSummaryValuesConfiguration.DeliveryGroupMaximumComponentShippingLength,
                    newValue => { _editedItemSummaryValuesConfiguration.DeliveryGroupMaximumComponentShippingLength = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, deliveryGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_MaximumComponentAlternateShippingHeight,
                    _editedItemSummaryValuesConfiguration.DeliveryGroupMaximumComponentAlternateShippingHeight,
                    newValue => { _editedItemSummaryValuesConfiguration.DeliveryGroupMaximumComponentAlternateShippingHeight = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, deliveryGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_MaximumComponentAlternateShippingLength,
                    _editedItemSummaryValuesConfiguration.DeliveryGroupMaximumComponentAlternateShippingLength,
                    newValue => { _editedItemSummaryValuesConfiguration.DeliveryGroupMaximumComponentAlternateShippingLength = newValue; }));

            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, deliveryGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalWeight, _editedItemSummaryValuesConfiguration.DeliveryGroupTotalItemWeight,
                    newValue => { _editedItemSummaryValuesConfiguration.DeliveryGroupTotalItemWeight = newValue; }));

            // The final node, with id 42. The counter's last value of 43 is never used.
            _configurationNodes.Add(new ItemSummaryValueConfigurationNode(nodeIdCntr++, deliveryGroupTotalsId, true,
                    ProjectManagement.Resources.Resource.ProductPropertyType_TotalSpecialOrderItemQuantity, _editedItemSummaryValuesConfiguration.DeliveryGroupTotalSpecialOrderItemQuantity,
                    newValue => { _editedItemSummaryValuesConfiguration.DeliveryGroupTotalSpecialOrderItemQuantity = newValue; }));
        }

        /// <summary>
        /// Runs through OkCommand. Edits are already in the clone when this runs, so keeping or
        /// discarding them is left to whoever reads EditedItemSummaryValuesConfiguration.
        /// </summary>
        private void OnOK()
        {
            // Passes true to the base class's close request. EmptyViewModel decides how that flag
            // reaches the caller.
            OnRequestClose(true);
        }
    }
}
