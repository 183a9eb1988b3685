/*
 * Builds and removes nodes in a project planner tree whose levels run from project to phase to
 * level to release. AddNewNode creates a node one level below the given one, or a sibling when
 * given a release node. Each new node is named from a prefix plus a number that its parent does
 * not yet use. Release nodes also get an OT reference and sequence number from the reference
 * service, and tracking point definitions from the job creation service. Deleting walks the whole
 * subtree and hands each release's reference back. The name prefixes and the structure-category
 * flag are static, so PassNodeValues and SetStructureCategoryRequired should run before nodes are
 * added.
 */
using LormeNix.Projects.UI.Dialogs.MultiFamily;
using System.Linq;

namespace LormeNix.Projects.UI.Services.MultiFamily
{
    public class MultiFamilyNodeService : IMultiFamilyNodeService
    {
        /// <summary>
        /// These are static rather than per instance, so a PassNodeValues call on any instance
        /// changes the names that every instance generates.
        /// </summary>
        private static string _phaseName;
        private static string _levelName;
        private static string _releaseName;
        private static decimal _defaultDeliveryCharge;
        private static bool _isStructureCategoryRequired;
        private readonly IMultiFamilyJobCreationService _multiFamilyJobCreationService;
        private readonly IMultiFamilyReferenceService _multiFamilyReferenceService;
        public MultiFamilyNodeService(IMultiFamilyJobCreationService multiFamilyJobCreationService, IMultiFamilyReferenceService multiFamilyReferenceService)
        {
            _multiFamilyJobCreationService = multiFamilyJobCreationService;
            _multiFamilyReferenceService = multiFamilyReferenceService;
        }

        public ProjectPlannerNode AddNewNode(ProjectPlannerNode node)
        {
            // This node is returned as is when the type matches no case, for example an EmptyNode.
            ProjectPlannerNode newNode = new ProjectPlannerNode(string.Empty, NodeType.EmptyNode, true);
            switch (node.NodeType)
            {
                case NodeType.ProjectNode:
                    newNode = AddNewPhaseNode(node);
                    break;
                case NodeType.PhaseNode:
                    newNode = AddNewLevelNode(node);
                    break;
                case NodeType.LevelNode:
                    newNode = AddNewReleaseNode(node);
                    break;
                // A release takes no children, so the new release is added under the same level
                // node as a sibling.
                case NodeType.ReleaseNode:
                    newNode = AddNewReleaseNode(node.Parent);
                    break;
            }
            return newNode;
        }

        /// <summary>
        /// Only user-entered values are copied; the name, type, parent, references and tracking
        /// points keep the values the new node was created with.
        /// </summary>
        public void CopyValues(ProjectPlannerNode newNode, ProjectPlannerNode originalNode)
        {
            newNode.SelectedStructureCategory = originalNode.SelectedStructureCategory;
            newNode.StructureName = originalNode.StructureName;
            newNode.PurchaseOrderNumber = originalNode.PurchaseOrderNumber;
            newNode.SelectedImportPattern = originalNode.SelectedImportPattern;
            newNode.EstimatedArea = originalNode.EstimatedArea;
            newNode.EstimatedLinealLength = originalNode.EstimatedLinealLength;
            newNode.EstimatedNominalVolume = originalNode.EstimatedNominalVolume;
            newNode.ContractPrice = originalNode.ContractPrice;
            newNode.DeliveryDate = originalNode.DeliveryDate;
            newNode.ProductionDate = originalNode.ProductionDate;
            newNode.DeliveryCharge = originalNode.DeliveryCharge;
        }

        public void DeleteNode(ProjectPlannerNode node)
        {
            // The project root is never deleted; any other node is detached from its parent along
            // with its subtree.
            if (node.NodeType != NodeType.ProjectNode)
            {
                DeleteNode(node, true);
            }
        }

        public void PassNodeValues(string phaseName, string levelName, string releaseName, decimal defaultDeliveryCharge)
        {
            _phaseName = phaseName;
            _levelName = levelName;
            _releaseName = releaseName;
            _defaultDeliveryCharge = defaultDeliveryCharge;
        }

        public void SetStructureCategoryRequired(bool isStructureCategoryRequired)
        {
            _isStructureCategoryRequired = isStructureCategoryRequired;
        }

        private ProjectPlannerNode AddNewPhaseNode(ProjectPlannerNode parent)
            => new ProjectPlannerNode(SetNodeName(parent, _phaseName), NodeType.PhaseNode, true) { Parent = parent };

        private ProjectPlannerNode AddNewLevelNode(ProjectPlannerNode parent)
            => new ProjectPlannerNode(SetNodeName(parent, _levelName), NodeType.LevelNode, true) { Parent = parent };

        private ProjectPlannerNode AddNewReleaseNode(ProjectPlannerNode parent)
        {
            // The name is computed before Parent is set, so the count covers only the siblings
            // that already exist.
            ProjectPlannerNode node = new ProjectPlannerNode(SetNodeName(parent, _releaseName), NodeType.ReleaseNode, true);
            node.Parent = parent;
            node.DeliveryCharge = null;
            string otSequenceNumber = string.Empty;
            // PotentialReference and OTReference start out holding the same generated value.
            node.PotentialReference = _multiFamilyReferenceService.GenerateOTReference(out otSequenceNumber);
            node.OTReference = node.PotentialReference;
            node.OTSequenceNumber = otSequenceNumber;
            node.IsStructureCategoryRequired = _isStructureCategoryRequired;
            _multiFamilyJobCreationService.SetTrackingPointDefinitions(node);
            return node;
        }

        private void DeleteNode(ProjectPlannerNode node, bool removeFromParent)
        {
            // The loop works over a copy of Children, so it does not run over the live collection.
            foreach (ProjectPlannerNode childNode in node.Children.ToList())
            {
                // Descendants keep their Parent link; only the top node is detached, but every
                // release in the subtree still returns its reference.
                DeleteNode(childNode, false);
            }
            if (removeFromParent)
            {
                node.Parent = null;
            }
            if (node.NodeType == NodeType.ReleaseNode)
            {
                _multiFamilyReferenceService.RemoveOTReference(node);
            }
        }

        private string SetNodeName(ProjectPlannerNode parentNode, string nodeName)
        {
            // Numbering starts at the child count plus one and rises past taken names, e.g. with
            // children "Phase 1" and "Phase 3" it tries 3, finds it taken, and returns "Phase 4".
            int nodeIndex = parentNode.Children.Count + 1;
            string generatedNodeName = $"{nodeName} {nodeIndex}";
            // string.Equals is an ordinal, case-sensitive comparison, so "phase 4" would not block
            // "Phase 4".
            while (parentNode.Children.FirstOrDefault(c => c.NodeName.Equals(generatedNodeName)) != null)
            {
                nodeIndex++;
                generatedNodeName = $"{nodeName} {nodeIndex}";
            }
            return generatedNodeName;
        }
    }
}
