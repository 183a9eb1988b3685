/*
 * Checks that an import pattern node name typed in the UI does not clash with a sibling's name,
 * comparing trimmed text without regard to case in the invariant culture. DoValidate picks the
 * collection to check from the view model's SelectedNode. With no selection it checks the whole
 * ListOfNodes tree through AreAllNodeNamesUnique. Otherwise it checks the selected node's siblings
 * under its DisplayContainerNode parent, skipping the node itself by reference.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Management.Common.UI.UserControls;

namespace LormeNix.Admin.UI.Rules
{
    public class ImportPatternNodeNameUniqueRule : RuleBase
    {
        public override ValidationResult DoValidate(Object value, CultureInfo cultureInfo)
        {
            var viewModel = Context.DataSource as ImportPatternUCViewModel;

            if (viewModel == null)
            {
                return ValidationResult.ValidResult;
            }

            // The bound value is cast to string, and blank or whitespace names are accepted by
            // this rule.
            var name = ((String)value).Trim();

            if (string.IsNullOrWhiteSpace(name))
            {
                return ValidationResult.ValidResult;
            }

            EntityCollection<DisplayImportTemplateNode> nodesCollectionToCheck = null;
            var nodeToBeModified = viewModel.SelectedNode;

            var isTopLevelNodeEdit = false;
            // No selected node counts as a top-level edit. The typed name itself is not compared;
            // instead the full tree is scanned for any duplicate.
            if (nodeToBeModified == null)
            {
                nodesCollectionToCheck = viewModel.ListOfNodes;
                isTopLevelNodeEdit = true;
            }
            else
            {
                // A selected node whose Parent is not a DisplayContainerNode leaves the collection
                // null, so the value passes.
                var parentNode = nodeToBeModified.Parent as DisplayContainerNode;
                if (parentNode != null)
                {
                    nodesCollectionToCheck = parentNode.Children;
                }
            }

            if (nodesCollectionToCheck == null)
            {
                return ValidationResult.ValidResult;
            }

            // Example: siblings are named 'Header' and 'Lines'. Typing ' lines ' on the selected
            // 'Header' fails, because trimmed 'Lines' matches ignoring case and is a different
            // object. Typing 'HEADER' passes, since its only match is the node itself.
            if (isTopLevelNodeEdit
                    ? !AreAllNodeNamesUnique(nodesCollectionToCheck)
                    : nodesCollectionToCheck.Any(node =>
                            node.Name.Trim().Equals(name, StringComparison.InvariantCultureIgnoreCase) &&
                            !ReferenceEquals(node, nodeToBeModified)))
            {
                return new ValidationResult(false, Message);
            }

            return ValidationResult.ValidResult;
        }

        /// <summary>
        /// Depth-first check that no two nodes in one collection share a name and that every
        /// container's children meet the same rule. A null collection counts as unique, and names
        /// in different collections may repeat.
        /// </summary>
        private bool AreAllNodeNamesUnique(EntityCollection<DisplayImportTemplateNode> nodesToCheck)
        {
            if (nodesToCheck == null)
            {
                return true;
            }

            foreach (var currentNode in nodesToCheck)
            {
                // Each node is compared with every other node in the same collection, so the work
                // grows with the square of the collection size.
                if (nodesToCheck.Any(node => 
                        node.Name.Trim().Equals(currentNode.Name, StringComparison.InvariantCultureIgnoreCase) && 
                        !ReferenceEquals(node, currentNode)))
                {
                    return false;
                }

                // Descends into container nodes, so a duplicate at any depth makes the whole tree
                // fail.
                if (currentNode is DisplayContainerNode && !AreAllNodeNamesUnique(currentNode.Children))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
