/*
 * Offers the XML wall validation options the user can pick from, then turns the picked options
 * into a validation run or a baseline file. Wall output entities from the job or the selection
 * become a flat set of leaves, one per non-None output type, all sharing one list and carrying
 * XMLWallValidationData. There is no roof and floor split, so GroupNodes hands every picked node
 * over as one group. GetOutputFilter merges the output types of that group for CreateValidation
 * and ValidationFileName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MacroHelpers.Validation.Handlers.BaseClasses;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
    internal class XMLWallValidationHandler : BaseValidationHandler
    {
        /// <summary>
        /// Leaf payload. Every leaf built in one pass shares the same walls list, so the first
        /// node's items cover the whole group.
        /// </summary>
        internal class XMLWallValidationData
        {
            public IEnumerable<Daldaren.ServiceInterfaces.IAutomationXmlWallOutput> ItemsToValidate { get; private set; }
            public Daldaren.ServiceInterfaces.XmlWallOutputTypes OutputType { get; private set; }

            public bool SelectionBased { get; private set; }
            public XMLWallValidationData(IEnumerable<Daldaren.ServiceInterfaces.IAutomationXmlWallOutput> items,Daldaren.ServiceInterfaces.XmlWallOutputTypes outputType,
                bool selectionBased)
            {
                ItemsToValidate = items;
                OutputType = outputType;

                SelectionBased = selectionBased;
            }

            public override string ToString()
            {
                return string.Format("{0} - {1}", OutputType, ItemsToValidate.Count());
            }
        }


        public override ValidationCategory Category
        {
            get
            {
                return ValidationCategory.XMLWall;
            }
        }

        /// <summary>
        /// True because ValidationFileName can produce the baseline contents, and CreateValidation
        /// passes the baseline path to XMLWallValidation.
        /// </summary>
        public override bool UtilizesBaselineFile
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the input list unchanged as a single group, without filtering by payload type.
        /// </summary>
        public override IEnumerable<List<Daldaren.Interfaces.IMacroValidationNode>> GroupNodes(List<IMacroValidationNode> nodes)
        {
            yield return nodes;
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(Daldaren.Interfaces.IViewRouter view)
        {
            return CreateNodeForItems(BaseValidation.EntitiesToValidate_JobOnly<Daldaren.ServiceInterfaces.IAutomationXmlWallOutput>(view.JobPortalEx()), false);
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(Daldaren.Interfaces.IViewRouter view)
        {
            // Uses the same entity query as the job path, limited to selected entities, with
            // selectionBased set to true below.
            var selectedEnts = BaseValidation.EntitiesToValidate_SelectedOnly<Daldaren.ServiceInterfaces.IAutomationXmlWallOutput>(view.JobPortalEx());

            if (selectedEnts.Any())
            {
                return CreateNodeForItems(selectedEnts, true);
            }

            return Enumerable.Empty<IMacroValidationNode>();
        }

        /// <summary>
        /// This is a lazy iterator, so the list is built and the leaves are created only when the
        /// result is enumerated, and again on each enumeration.
        /// </summary>
        private IEnumerable<ValidationNode> CreateNodeForItems(IEnumerable<Daldaren.ServiceInterfaces.IAutomationXmlWallOutput> ents, bool selectionBased)
        {

            List<Daldaren.ServiceInterfaces.IAutomationXmlWallOutput> walls = ents.ToList();

            //Output types
            foreach (Daldaren.ServiceInterfaces.XmlWallOutputTypes type in Enum.GetValues(typeof(Daldaren.ServiceInterfaces.XmlWallOutputTypes)))
            {
                if (type != Daldaren.ServiceInterfaces.XmlWallOutputTypes.None)
                {
                    // Works like the truss label but also breaks before each digit, one digit at a
                    // time, so a name such as Abc12 becomes Abc 1 2.
                    string typeDesc = string.Concat(type.ToString().Select(x => char.IsUpper(x)|| char.IsNumber(x) ? " " + x : x.ToString())).TrimStart(' ');

                    // Empty input yields no leaves at all; otherwise every non-None output type
                    // gets exactly one leaf.
                    if (walls.Any())
                    {
                        yield return new ValidationNode(typeDesc, string.Format("XML validation for {0}", typeDesc), new XMLWallValidationData(walls, type, selectionBased));
                    }
                }
            }

            yield break;
        }

       
        public override bool IsMyValidation(IMacroValidationNode node)
        {
            // Matches the exact type only, so a subclass of XMLWallValidationData is not claimed.
            return node.ValidationData.GetType() == typeof(XMLWallValidationData);
        }

        /// <summary>
        /// First() throws on an empty group, and the selection flag is read from the first node
        /// only. Returns null when the merged output types equal None.
        /// </summary>
        public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes, string baselineFilePath = null)
        {
            var filter = GetOutputFilter(nodes);
            bool selectionBased = (nodes.First().ValidationData as XMLWallValidationData).SelectionBased;
            if (filter != Daldaren.ServiceInterfaces.XmlWallOutputTypes.None)
            {
                return new XMLWallValidation(baselineFilePath, filter, "Validate Wall Data", selectionBased);
            }

            return null;
        }

        public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
        {
            // The first node's items stand for the group, since every leaf holds the same walls
            // list.
            var items = (nodes.First().ValidationData as XMLWallValidationData).ItemsToValidate;
            var filter = GetOutputFilter(nodes);

            if (filter != Daldaren.ServiceInterfaces.XmlWallOutputTypes.None && items.Any())
            {
                var rootData = XMLWallValidation.CreateXMLData(items, filter);

                fileData = rootData.WriteToString();
                // Returns a fixed base name and places the XML text in fileData. Both are null
                // when there is no output type or no wall.
                return "WallValidation";
            }

            fileData = null;
            return null;
        }

        /// <summary>
        /// ORs together the output types of the wall nodes, starting from None, and skips nodes of
        /// any other payload type.
        /// </summary>
        private Daldaren.ServiceInterfaces.XmlWallOutputTypes GetOutputFilter(IEnumerable<IMacroValidationNode> nodes)
        {
            Daldaren.ServiceInterfaces.XmlWallOutputTypes filter = Daldaren.ServiceInterfaces.XmlWallOutputTypes.None;

            foreach (var node in nodes)
            {
                XMLWallValidationData data = node.ValidationData as XMLWallValidationData;
                if (data != null)
                {
                    filter |= data.OutputType;
                }
            }

            return filter;
        }
    }
}
