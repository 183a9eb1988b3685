/*
 * Offers one validation node per snow-zone output type found among pressure-zone outputs from a
 * job or from the selection. It then turns the chosen nodes into an XmlSnowZoneValidation or a
 * serialized baseline. Items are bucketed by their own OutputType through Partition, and each
 * bucket becomes a leaf whose data also carries the matching SnowZoneType flags from
 * ToSnowZoneType. GroupNodes re-buckets the chosen leaves by output type. CreateValidation and
 * ValidationFileName then OR the output types of a group and take the type filter, items and
 * selection flag from its first node.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MacroHelpers.Validation.Handlers.BaseClasses;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using LormeNix.Utilities.XmlComparison;
using System.Diagnostics;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
    class XmlSnowZoneValidationHandler : BaseValidationHandler
    {
        /// <summary>
        /// Payload of each leaf, fixed at construction; for leaves built here, TypeFilter is
        /// derived from OutputType by ToSnowZoneType.
        /// </summary>
        internal class XmlSnowZoneValidationData
        {
            public IEnumerable<IAutomationXmlPressureZoneOutput> ItemsToValidate { get; private set; }
            public XmlSnowZoneValidation.SnowZoneType TypeFilter { get; private set; }
            public XmlSnowZoneOutputTypes OutputType { get; private set; }
            public bool SelectionBased { get; private set; }
            public XmlSnowZoneValidationData(IEnumerable<IAutomationXmlPressureZoneOutput> items,
                                             XmlSnowZoneValidation.SnowZoneType typeFilter,
                                             XmlSnowZoneOutputTypes outputType,
                                             bool selectionBased)
            {
                ItemsToValidate = items;
                TypeFilter = typeFilter;
                OutputType = outputType;
                SelectionBased = selectionBased;
            }
            public override string ToString()
            {
                return $"{TypeFilter} - {OutputType} - {ItemsToValidate.Count()}";
            }
        }
        public override ValidationCategory Category => ValidationCategory.XmlSnowZone;
        public override bool UtilizesBaselineFile => true;
        public override IEnumerable<List<IMacroValidationNode>> GroupNodes(List<IMacroValidationNode> nodes)
        {
            // Nodes with other data types are dropped before Partition groups the rest by
            // OutputType.
            var partitioned = Partition(nodes.Where(x => x.ValidationData is XmlSnowZoneValidationData),
                                        x => ((XmlSnowZoneValidationData)x.ValidationData).OutputType);
            // Groups are yielded in the order Enum.GetValues returns the values, which is sorted
            // by value. A key equal to no declared value is never yielded.
            foreach (XmlSnowZoneOutputTypes possibleSnowType in Enum.GetValues(typeof(XmlSnowZoneOutputTypes)))
            {
                if (partitioned.TryGetValue(possibleSnowType, out List<IMacroValidationNode> nodesForType))
                {
                    yield return nodesForType;
                }
            }
        }
        public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view)
        {
            return CreateNodeForItems(BaseValidation.EntitiesToValidate_JobOnly<IAutomationXmlPressureZoneOutput>(view.JobPortalEx()), false);
        }
        public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view)
        {
            var selected = BaseValidation.EntitiesToValidate_SelectedOnly<IAutomationXmlPressureZoneOutput>(view.JobPortalEx());
            if (selected.Any())
            {
                return CreateNodeForItems(selected, true);
            }
            return Enumerable.Empty<IMacroValidationNode>();
        }
        /// <summary>
        /// Starts from Zero and maps each set output flag to the matching zone flag, so
        /// BalancedSnowZones | DriftSnowZones gives Balanced | Drift. Output flags not tested here
        /// add nothing.
        /// </summary>
        private XmlSnowZoneValidation.SnowZoneType ToSnowZoneType(XmlSnowZoneOutputTypes outputType)
        {
            var result = XmlSnowZoneValidation.SnowZoneType.Zero;
            if (outputType.HasFlag(XmlSnowZoneOutputTypes.BalancedSnowZones))
            {
                result |= XmlSnowZoneValidation.SnowZoneType.Balanced;
            }
            if (outputType.HasFlag(XmlSnowZoneOutputTypes.DriftSnowZones))
            {
                result |= XmlSnowZoneValidation.SnowZoneType.Drift;
            }
            if (outputType.HasFlag(XmlSnowZoneOutputTypes.ObstructedSnowZones))
            {
                result |= XmlSnowZoneValidation.SnowZoneType.Obstructed;
            }
            if (outputType.HasFlag(XmlSnowZoneOutputTypes.UnbalancedSnowZones))
            {
                result |= XmlSnowZoneValidation.SnowZoneType.Unbalanced;
            }
            return result;
        }
        /// <summary>
        /// Yields one leaf per output type present among the entities, with each item's own
        /// OutputType used as its Partition key.
        /// </summary>
        private IEnumerable<ValidationNode> CreateNodeForItems(IEnumerable<IAutomationXmlPressureZoneOutput> entities, bool selectionBased)
        {
            var partitioned = Partition(entities, x => x.OutputType);
            foreach (XmlSnowZoneOutputTypes possibleOutput in Enum.GetValues(typeof(XmlSnowZoneOutputTypes)))
            {
                // ZeroSnowZones gets no leaf, so items reporting it are never offered for
                // validation.
                if (possibleOutput == XmlSnowZoneOutputTypes.ZeroSnowZones) continue;
                if (partitioned.TryGetValue(possibleOutput, out List<IAutomationXmlPressureZoneOutput> categorisedItems))
                {
                    yield return CreateValidationNode(possibleOutput, categorisedItems, selectionBased);
                }
            }
        }
        /// <summary>
        /// The title is the spaced enum name, and the data gets the mapped zone type as its filter.
        /// </summary>
        private ValidationNode CreateValidationNode(XmlSnowZoneOutputTypes possibleOutput, List<IAutomationXmlPressureZoneOutput> categorisedItems, bool selectionBased)
        {
            var titleText = ToTitleText(possibleOutput);
            return new ValidationNode(titleText, $"XML validation for {titleText}", new XmlSnowZoneValidationData(categorisedItems, ToSnowZoneType(possibleOutput), possibleOutput, selectionBased));
        }
        private static string ToTitleText(XmlSnowZoneOutputTypes outputType)
        {
            // Puts a space before each capital letter and trims the first one, so a value named
            // AbcDef becomes "Abc Def".
            return string.Concat(outputType.ToString().Select(x => char.IsUpper(x) ? " " + x : x.ToString())).TrimStart(' ');
        }
        public override bool IsMyValidation(IMacroValidationNode node)
        {
            // Logs the type name of ValidationData, if any, before the type check on the next line.
            Trace.TraceInformation($"{node?.ValidationData?.GetType().Name}");
            // Null-conditional access makes a null node or null data return false instead of
            // throwing; only the exact data type matches.
            return node?.ValidationData?.GetType() == typeof(XmlSnowZoneValidationData);
        }
        public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes, string baselineFilePath = null)
        {
            // Output types are OR-ed across nodes, while the type filter and selection flag come
            // from the first node. That node must exist and carry this handler's data, or First or
            // the member access throws.
            var outputTypes = GetOutputFilter(nodes);
            var data = nodes.First().ValidationData as XmlSnowZoneValidationData;
            var snowType = data.TypeFilter;
            bool selectionBased = data.SelectionBased;
            // Returns null when the combined filter is ZeroSnowZones; the title shows the first
            // node's zone type.
            if (outputTypes != XmlSnowZoneOutputTypes.ZeroSnowZones)
            {
                return new XmlSnowZoneValidation(baselineFilePath, outputTypes, snowType, $"Validate Snow Zone Data - {snowType}", selectionBased);
            }
            return null;
        }
        public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
        {
            var zones = (nodes.First().ValidationData as XmlSnowZoneValidationData).ItemsToValidate;
            var snowType = (nodes.First().ValidationData as XmlSnowZoneValidationData).TypeFilter;
            XmlSnowZoneOutputTypes outputTypes = GetOutputFilter(nodes);
            // Writes a baseline only for a non-zero filter and a non-empty item list from the
            // first node; otherwise the name and fileData are both null.
            if (outputTypes != XmlSnowZoneOutputTypes.ZeroSnowZones && zones.Any())
            {
                XmlComparableRootItem itemToSerialize = XmlSnowZoneValidation.CreateXmlData(zones, snowType, outputTypes);
                fileData = itemToSerialize.WriteToString();
                return "SnowZoneValidation";
            }
            fileData = null;
            return null;
        }
        private XmlSnowZoneOutputTypes GetOutputFilter(IEnumerable<IMacroValidationNode> nodes)
        {
            // Starts at ZeroSnowZones, so input without any of this handler's nodes produces
            // ZeroSnowZones.
            XmlSnowZoneOutputTypes result = XmlSnowZoneOutputTypes.ZeroSnowZones;
            foreach (IMacroValidationNode node in nodes)
            {
                if (node.ValidationData is XmlSnowZoneValidationData data)
                {
                    result |= data.OutputType;
                }
            }
            return result;
        }
    }
}
