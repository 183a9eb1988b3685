/*
 * Turns ledger and roof-beam single-member outputs from a job or from the current selection into a
 * tree of validation nodes. It then turns the nodes a user checks into one
 * XMLSingleMemberValidation or one serialized baseline. CreateNodeForItems builds one leaf per
 * output type for each member group, and each leaf carries an XMLSingleMemberValidationData.
 * GroupNodes later buckets the chosen leaves by type filter, and CreateValidation and
 * ValidationFileName treat each bucket as a unit: output types are OR-ed across it, while the type
 * filter, items and selection flag come from its first node.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using MacroHelpers.Validation.Handlers.BaseClasses;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using LormeNix.Utilities.XmlComparison;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
    class XMLSingleMemberValidationHandler : BaseValidationHandler
    {
        /// <summary>
        /// Payload attached to each leaf node, set once in the constructor and read back by the
        /// handler to rebuild a validation from a group of nodes.
        /// </summary>
        internal class XMLSingleMemberValidationData
        {
            public IEnumerable<IAutomationXmlSingleMemberOutput> ItemsToValidate { get; private set; }
            public XMLSingleMemberValidation.SingleMemberType TypeFilter { get; private set; }
            public XmlSingleMemberOuputTypes OutputType { get; private set; }
            public bool SelectionBased { get; private set; }
            public XMLSingleMemberValidationData(IEnumerable<IAutomationXmlSingleMemberOutput> items,
                                                 XMLSingleMemberValidation.SingleMemberType typeFilter,
                                                 XmlSingleMemberOuputTypes outputType,
                                                 bool selectionBased)
            {
                ItemsToValidate = items;
                TypeFilter = typeFilter;
                OutputType = outputType;
                SelectionBased = selectionBased;
            }
            /// <summary>
            /// Counts ItemsToValidate on every call, so the sequence is enumerated each time.
            /// </summary>
            public override string ToString()
            {
                return $"{TypeFilter} - {OutputType} - {ItemsToValidate.Count()}";
            }
        }
        public override ValidationCategory Category => ValidationCategory.XMLSingleMember;
        public override bool UtilizesBaselineFile => true;
        /// <summary>
        /// Splits nodes into All, RoofBeam and Ledger buckets by TypeFilter and yields the
        /// non-empty ones in that order. Nodes whose data is null or of another type are left out,
        /// so each group reaching CreateValidation holds one type filter.
        /// </summary>
        public override IEnumerable<List<IMacroValidationNode>> GroupNodes(List<IMacroValidationNode> nodes)
        {
            List<IMacroValidationNode> ledgerNodes = new List<IMacroValidationNode>();
            List<IMacroValidationNode> roofBeamNodes = new List<IMacroValidationNode>();
            List<IMacroValidationNode> allNodes = new List<IMacroValidationNode>();
            foreach (IMacroValidationNode node in nodes)
            {
                var data = node.ValidationData as XMLSingleMemberValidationData;
                if (data != null)
                {
                    if (data.TypeFilter == XMLSingleMemberValidation.SingleMemberType.Ledger) ledgerNodes.Add(node);
                    if (data.TypeFilter == XMLSingleMemberValidation.SingleMemberType.RoofBeam) roofBeamNodes.Add(node);
                    if (data.TypeFilter == XMLSingleMemberValidation.SingleMemberType.All) allNodes.Add(node);
                }
            }
            if (allNodes.Any()) yield return allNodes;
            if (roofBeamNodes.Any()) yield return roofBeamNodes;
            if (ledgerNodes.Any()) yield return ledgerNodes;
        }
        public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view)
        {
            return CreateNodeForItems(BaseValidation.EntitiesToValidate_JobOnly<IAutomationXmlSingleMemberOutput>(view.JobPortalEx()), false);
        }
        public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view)
        {
            // Returns an empty sequence when nothing is selected; CreateNodeForItems would also
            // yield nothing for an empty list.
            var selected = BaseValidation.EntitiesToValidate_SelectedOnly<IAutomationXmlSingleMemberOutput>(view.JobPortalEx());
            if (selected.Any())
            {
                return CreateNodeForItems(selected, true);
            }
            return Enumerable.Empty<IMacroValidationNode>();
        }
        /// <summary>
        /// Builds up to three group nodes, each holding one leaf per output type. Ledgers and roof
        /// beams are found through IStructural, and any other item appears only under the All
        /// group.
        /// </summary>
        private IEnumerable<ValidationNode> CreateNodeForItems(IEnumerable<IAutomationXmlSingleMemberOutput> ents, bool selectionBased)
        {
            var ledgers = new List<IAutomationXmlSingleMemberOutput>();
            var roofBeams = new List<IAutomationXmlSingleMemberOutput>();
            var ents_List = ents.ToList();
            foreach (var outputThing in ents_List)
            {
                var structural = outputThing as IStructural;
                if (structural != null)
                {
                    if (structural.StructureType == StructuralType.Ledger)
                    {
                        ledgers.Add(outputThing);
                    }
                    else if (structural.StructureType == StructuralType.RoofBeam)
                    {
                        roofBeams.Add(outputThing);
                    }
                }
            }


            var validationDataLedger = new List<ValidationNode>();
            var validationDataRoofBeam = new List<ValidationNode>();
            var validationDataAll = new List<ValidationNode>();

            foreach (XmlSingleMemberOuputTypes xmlOutputType in Enum.GetValues(typeof(XmlSingleMemberOuputTypes)))
            {
                // None gets no leaf; every other value returned by Enum.GetValues gets one per
                // member group.
                if (xmlOutputType == XmlSingleMemberOuputTypes.None) continue;
                // Inserts a space before every capital letter and trims the leading one, so a
                // value named AbcDef becomes "Abc Def".
                string text = string.Concat(xmlOutputType.ToString().Select(x => char.IsUpper(x) ? " " + x : x.ToString())).TrimStart(' ');

                if (ledgers.Any())
                {
                    validationDataLedger.Add(new ValidationNode(text, $"XML validation for {text}", new XMLSingleMemberValidationData(ledgers, XMLSingleMemberValidation.SingleMemberType.Ledger, xmlOutputType, selectionBased)));
                }

                if (roofBeams.Any())
                {
                    validationDataRoofBeam.Add(new ValidationNode(text, $"XML validation for {text}", new XMLSingleMemberValidationData(roofBeams, XMLSingleMemberValidation.SingleMemberType.RoofBeam, xmlOutputType, selectionBased)));
                }

                if (ents_List.Any())
                {
                    validationDataAll.Add(new ValidationNode(text, $"XML validation for {text}", new XMLSingleMemberValidationData(ents_List, XMLSingleMemberValidation.SingleMemberType.All, xmlOutputType, selectionBased)));
                }
            }


            // Input without items yields nothing. When items exist but none is a ledger or roof
            // beam, all three checks below fail, and the sequence is empty too.
            if (validationDataAll.Any())
            {
                // The combined group is offered only when both kinds exist; with just one kind it
                // would repeat that kind's group.
                if (validationDataLedger.Any() && validationDataRoofBeam.Any())
                {
                    yield return new ValidationNode("All Single Members", "Validate all single members", validationDataAll);
                }

                if (validationDataLedger.Any())
                    yield return new ValidationNode("Ledgers", "Validate all ledger members", validationDataLedger);
                if (validationDataRoofBeam.Any())
                    yield return new ValidationNode("Roof Beams", "Validate all roof beams", validationDataRoofBeam);
            }
        }
        public override bool IsMyValidation(IMacroValidationNode node)
        {
            // Uses an exact type match, so a subclass of the data type is not claimed, and a node
            // with null ValidationData throws here.
            return node.ValidationData.GetType() == typeof(XMLSingleMemberValidationData);
        }
        public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes, string baselineFilePath = null)
        {
            // Output types of all nodes are OR-ed, so leaves with values A and B give A | B.
            // TypeFilter and SelectionBased come from the first node only, which relies on
            // GroupNodes keeping one type filter per group.
            var outputTypes = GetOutputFilter(nodes);
            var data = nodes.First().ValidationData as XMLSingleMemberValidationData;
            var snowType = data.TypeFilter;
            bool selectionBased = data.SelectionBased;
            // Returns null instead of a validation when the combined filter is None.
            if (outputTypes != XmlSingleMemberOuputTypes.None)
            {
                return new XMLSingleMemberValidation(baselineFilePath, outputTypes, snowType, "Validate Single Member Data", selectionBased);
            }
            return null;
        }
        public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
        {
            var zones = (nodes.First().ValidationData as XMLSingleMemberValidationData).ItemsToValidate;
            var snowType = (nodes.First().ValidationData as XMLSingleMemberValidationData).TypeFilter;
            XmlSingleMemberOuputTypes outputTypes = GetOutputFilter(nodes);
            // Writes a baseline only when some output type is chosen and the first node has items;
            // otherwise the returned name and fileData are both null.
            if (outputTypes != XmlSingleMemberOuputTypes.None && zones.Any())
            {
                XmlComparableRootItem itemToSerialize = XMLSingleMemberValidation.CreateXMLData(zones, snowType, outputTypes);
                fileData = itemToSerialize.WriteToString();
                return "SingleMemberValidation";
            }
            fileData = null;
            return null;
        }
        /// <summary>
        /// Starts at None and ORs in the OutputType of each node carrying this handler's data, so
        /// input without such nodes gives None.
        /// </summary>
        private XmlSingleMemberOuputTypes GetOutputFilter(IEnumerable<IMacroValidationNode> nodes)
        {
            XmlSingleMemberOuputTypes result = XmlSingleMemberOuputTypes.None;
            foreach (IMacroValidationNode node in nodes)
            {
                if (node.ValidationData is XMLSingleMemberValidationData data)
                {
                    result |= data.OutputType;
                }
            }
            return result;
        }
    }
}
