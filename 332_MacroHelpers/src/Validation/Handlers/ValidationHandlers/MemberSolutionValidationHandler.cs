/*
 * Validates each member's solution XML against baseline files. The structure mirrors the payload
 * handler, except that GetSolutionXMLOutput needs only the entity, not the job portal. Child nodes
 * are built by XMLValidationHelper and carry XMLValidationNodeData tagged
 * "MemberSolutionValidationHandler". GroupNodes splits the selected nodes by file name, and each
 * group yields one baseline file through ValidationFileName and one MemberSolutionValidation
 * through CreateValidation. The handler-name literal must stay equal to this.GetType().Name for
 * nodes to be recognised.
 */
using MacroHelpers.Validation.Handlers.Helpers;
using MacroHelpers.Validation.TypeValidations;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using System.Collections.Generic;
using System.Linq;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
    internal class MemberSolutionValidationHandler : BaseClasses.BaseValidationHandler
    {
        public override BaseClasses.ValidationCategory Category => BaseClasses.ValidationCategory.DesignedMemberSolution;
        public override bool UtilizesBaselineFile => true;

        /// <summary>
        /// Builds one list per distinct file name and ignores foreign nodes. For example, nodes for
        /// files X, Y, X give two groups of sizes two and one.
        /// </summary>
        public override IEnumerable<List<IMacroValidationNode>> GroupNodes(List<IMacroValidationNode> nodes)
        {
            Dictionary<string, List<IMacroValidationNode>> fileToNodes = new Dictionary<string, List<IMacroValidationNode>>();
            foreach (IMacroValidationNode node in nodes)
            {
                XMLValidationNodeData nodeData = (node.ValidationData as XMLValidationNodeData);
                if (nodeData != null && nodeData.HandlerName == "MemberSolutionValidationHandler")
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
            // Blank or missing baseline paths yield null. Entity name and selection state come
            // from the first node of the group.
            if (!string.IsNullOrWhiteSpace(baselineFilePath))
            {
                var first = nodes.First();
                var xmlData = (first.ValidationData as XMLValidationNodeData);
                if (xmlData != null && xmlData.HandlerName == "MemberSolutionValidationHandler")
                {
                    // Assumes the tag is the member entity that produced the XML.
                    string entityName = ((xmlData.Tag as IExposesMemberProblemSolid) as IEntity).EntityName;
                    // The final argument is true for job-level nodes because SelectionBased is
                    // inverted.
                    return new MemberSolutionValidation(baselineFilePath, $"Validate Member Solution for {entityName}", entityName, !xmlData.SelectionBased);
                }
            }
            return null;
        }

        public override bool IsMyValidation(IMacroValidationNode node)
        {
            XMLValidationNodeData xmlData = (node.ValidationData as XMLValidationNodeData);
            return xmlData != null && xmlData.HandlerName == "MemberSolutionValidationHandler";
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view)
        {
            // Selection nodes carry true and job nodes false; CreateValidation inverts this later.
            return GenerateNodes(BaseValidation.EntitiesToValidate_SelectedOnly<IExposesMemberProblemSolid>(view.JobPortalEx()), true);
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view)
        {
            return GenerateNodes(BaseValidation.EntitiesToValidate_JobOnly<IExposesMemberProblemSolid>(view.JobPortalEx()), false);
        }

        private IEnumerable<IMacroValidationNode> GenerateNodes(IEnumerable<IExposesMemberProblemSolid> ents, bool selection)
        {
            if (ents.Any())
            {
                foreach (var ent in ents)
                {
                    IEnumerable<Handlers.BaseClasses.ValidationNode> childNodes = Enumerable.Empty<Handlers.BaseClasses.ValidationNode>();
                    // shortFileName becomes each child's file name, which is the key GroupNodes
                    // buckets by.
                    string payload = MemberSolutionValidation.GetSolutionXMLOutput(ent, out var shortFileName);
                    if (payload != null)
                    {
                        childNodes = XMLValidationHelper.GenerateXMLValidationNodeHierarchy(payload, shortFileName, this.GetType().Name, ent, selection);
                    }
                    // Entities whose solution XML is missing or yields no child nodes are left out
                    // of the tree.
                    if (childNodes.Any())
                    {
                        // This parent groups the children under the entity's name but carries no
                        // validation data.
                        yield return new BaseClasses.ValidationNode((ent as IEntity).EntityName, $"Validate Solution XML info for {(ent as IEntity).EntityName}", childNodes);
                    }
                }
            }
        }

        public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
        {
            List<XMLValidationNodeData> data = new List<XMLValidationNodeData>();
            string ename = string.Empty;
            foreach (var node in nodes)
            {
                XMLValidationNodeData valdata = (node.ValidationData as XMLValidationNodeData);
                if (valdata != null && valdata.HandlerName == "MemberSolutionValidationHandler")
                {
                    // Each match overwrites the name, so the last node's entity decides it. An
                    // entity named M7 yields "M7_SolutionValidation".
                    ename = (valdata.Tag as IEntity).EntityName;
                    data.Add(valdata);
                }
            }

            if (data.Any())
            {
                // All matching nodes' data go into a single baseline text.
                fileData = MemberSolutionValidation.GetBaselineData(data);
                return $"{ename}_SolutionValidation";
            }

            // A group with no nodes of this handler produces a null name and null data.
            fileData = null;
            return null;
        }
    }
}
