/*
 * Validates each member's payload XML against baseline files. GenerateNodes asks
 * MemberPayloadValidation for each entity's payload XML and short file name. XMLValidationHelper
 * then builds child nodes whose XMLValidationNodeData records the handler name, file name, entity
 * and whether the node came from a selection. GroupNodes buckets the chosen nodes by file name, so
 * each bucket becomes one baseline file through ValidationFileName and one MemberPayloadValidation
 * through CreateValidation. The literal "MemberPayloadValidationHandler" checked throughout must
 * match this.GetType().Name, which is passed when the nodes are built.
 */
using MacroHelpers.Validation.Handlers.BaseClasses;
using MacroHelpers.Validation.Handlers.Helpers;
using MacroHelpers.Validation.TypeValidations;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using System.Collections.Generic;
using System.Linq;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
    internal class MemberPayloadValidationHandler : BaseValidationHandler
    {
        public override BaseClasses.ValidationCategory Category => BaseClasses.ValidationCategory.DesignedMemberPayload;
        public override bool UtilizesBaselineFile => true;

        /// <summary>
        /// Skips nodes whose data is not XMLValidationNodeData or names another handler. Nodes for
        /// files A, B, A form two groups: one holding both A nodes and one holding the B node.
        /// </summary>
        public override IEnumerable<List<IMacroValidationNode>> GroupNodes(List<IMacroValidationNode> nodes)
        {
            Dictionary<string, List<IMacroValidationNode>> fileToNodes = new Dictionary<string, List<IMacroValidationNode>>();
            foreach (IMacroValidationNode node in nodes)
            {
                XMLValidationNodeData nodeData = (node.ValidationData as XMLValidationNodeData);
                if (nodeData != null && nodeData.HandlerName == "MemberPayloadValidationHandler")
                {
                    if (!fileToNodes.ContainsKey(nodeData.FileName))
                    {
                        fileToNodes.Add(nodeData.FileName, new List<IMacroValidationNode>());
                    }
                    fileToNodes[nodeData.FileName].Add(node);
                }
            }

            foreach (List<IMacroValidationNode> nodeGroup in fileToNodes.Values)
            {
                yield return nodeGroup;
            }
        }

        public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes, string baselineFilePath = null)
        {
            // Needs a baseline path. The entity name and the job-versus-selection flag are read
            // from the first node only, so every node in a group is expected to share them.
            if (!string.IsNullOrWhiteSpace(baselineFilePath))
            {
                var first = nodes.First();
                var xmlData = (first.ValidationData as XMLValidationNodeData);
                if (xmlData != null && xmlData.HandlerName == "MemberPayloadValidationHandler")
                {
                    // The tag is expected to be the member entity; the second cast reads its name.
                    string entityName = ((xmlData.Tag as IExposesMemberProblemSolid) as IEntity).EntityName;
                    // SelectionBased is negated, so job-level nodes pass true and selection nodes
                    // pass false.
                    return new MemberPayloadValidation(baselineFilePath, $"Validate Member Payload for {entityName}", entityName, !xmlData.SelectionBased);
                }
            }
            return null;
        }

        public override bool IsMyValidation(IMacroValidationNode node)
        {
            XMLValidationNodeData xmlData = (node.ValidationData as XMLValidationNodeData);
            return xmlData != null && xmlData.HandlerName == "MemberPayloadValidationHandler";
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view)
        {
            // Passes true as the selection flag; the job-level variant passes false. That flag is
            // stored in each node and later decides the last argument of MemberPayloadValidation.
            return GenerateNodes(BaseValidation.EntitiesToValidate_SelectedOnly<IExposesMemberProblemSolid>(view.JobPortalEx()), true, view.JobPortalEx());
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view)
        {
            return GenerateNodes(BaseValidation.EntitiesToValidate_JobOnly<IExposesMemberProblemSolid>(view.JobPortalEx()), false, view.JobPortalEx());
        }

        private IEnumerable<IMacroValidationNode> GenerateNodes(IEnumerable<IExposesMemberProblemSolid> ents, bool selection, IJobPortalEx portal)
        {
            if (ents.Any())
            {
                foreach (var ent in ents)
                {
                    IEnumerable<Handlers.BaseClasses.ValidationNode> childNodes = Enumerable.Empty<Handlers.BaseClasses.ValidationNode>();
                    string payload = MemberPayloadValidation.GetPayloadXMLOutput(ent, portal, out var shortFileName);
                    // A null payload leaves the child set empty. An entity with no child nodes
                    // produces no parent node at all.
                    if (payload != null)
                    {
                        // The handler name passed here is what IsMyValidation, GroupNodes and
                        // ValidationFileName later compare against.
                        childNodes = XMLValidationHelper.GenerateXMLValidationNodeHierarchy(payload, shortFileName, this.GetType().Name, ent, selection);
                    }
                    if (childNodes.Any())
                    {
                        // The parent node holds only the children and no data of its own, so only
                        // leaf nodes are recognised by IsMyValidation.
                        yield return new BaseClasses.ValidationNode((ent as IEntity).EntityName, $"Validate Payload XML info for {(ent as IEntity).EntityName}", childNodes);
                    }
                }
            }
        }

        public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
        {
            List<XMLValidationNodeData> data = new List<XMLValidationNodeData>();
            string ename = string.Empty;
            // The file name comes from the last matching node's entity. A group from GroupNodes
            // shares one file, e.g. an entity named B1 gives "B1_PayloadValidation".
            foreach (var node in nodes)
            {
                XMLValidationNodeData valdata = (node.ValidationData as XMLValidationNodeData);
                if (valdata != null && valdata.HandlerName == "MemberPayloadValidationHandler")
                {
                    ename = (valdata.Tag as IEntity).EntityName;
                    data.Add(valdata);
                }
            }

            // If no node belongs to this handler, both the name and the data are null.
            if (data.Any())
            {
                fileData = MemberPayloadValidation.GetBaselineData(data);
                return $"{ename}_PayloadValidation";
            }

            fileData = null;
            return null;
        }
    }
}
