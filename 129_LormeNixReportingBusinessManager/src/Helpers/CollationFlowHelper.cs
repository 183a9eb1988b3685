/*
 * Static helpers over a collation flow tree. One clones a node and rewrites the output report ids
 * and delivery targets of run-report nodes beneath it, using a lookup keyed by the old output id.
 * Another walks the tree from the flow's root and collects the ids of processing-command nodes.
 * Two more set or reset a processing command's execution mode. Both tree walks recurse through
 * children: a run-report node ends the rewrite descent, and a processing-command node ends the id
 * collection.
 */
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.DataCollation;
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    public static class CollationFlowHelper
    {
        /// <summary>
        /// Returns null when originalNode is null; otherwise the rewrite is applied to the result
        /// of Clone, not to originalNode itself.
        /// </summary>
        public static CollationFlowNode CopyCollationFlowNode(CollationFlowNode originalNode, Dictionary<Guid, Tuple<Guid, DeliveryDefinition>> outputReportUpdates)
        {
            CollationFlowNode updatedCollationFlowNode = null;
            if (originalNode != null)
            {
                updatedCollationFlowNode = (CollationFlowNode)originalNode.Clone();
                // Only the clone's descendants are examined; the clone's own output report id, if
                // it has one, is not looked up.
                UpdateOutputReport(updatedCollationFlowNode, outputReportUpdates);
            }
            return updatedCollationFlowNode;
        }

        /// <summary>
        /// collationFlow.Root must be non-null, because the walk reads its type and CanHaveChildren
        /// without a check; a root that is itself a ProcessingCommandNode yields just that one id.
        /// </summary>
        public static HashSet<Guid> GetProcessCommandNodeIds(CollationFlow collationFlow)
        {
            var processCommandNodeIds = new HashSet<Guid>();
            EnumerateProcessCommandNodeIds(collationFlow.Root, processCommandNodeIds);
            return processCommandNodeIds;
        }

        /// <summary>
        /// A preview request maps to Previewing and every other request to Processing;
        /// ClearProcessingCommandExecutionMode puts the command back to Undefined.
        /// </summary>
        public static void SetProcessingCommandExecutionMode(ProcessingCommand processingCommand, bool isForPreview)
        {
            if (isForPreview)
                processingCommand.ExecutionMode = ProcessingCommandExecutionMode.Previewing;
            else
                processingCommand.ExecutionMode = ProcessingCommandExecutionMode.Processing;
        }

        public static void ClearProcessingCommandExecutionMode(ProcessingCommand processingCommand)
        {
            processingCommand.ExecutionMode = ProcessingCommandExecutionMode.Undefined;
        }



        /// <summary>
        /// Rewrites children in place. A run-report child whose OutputReportId is a key takes the
        /// tuple's Guid as its new id and the DeliveryDefinition as its target, and is not
        /// descended into; every other child is recursed. Example: with the lookup {A -&gt; (B,
        /// d)}, a child with id A becomes id B with target d, while a child with id C is left as it
        /// was.
        /// </summary>
        private static void UpdateOutputReport(CollationFlowNode flowNode, Dictionary<Guid, Tuple<Guid, DeliveryDefinition>> outputReportUpdates)
        {
            if (flowNode != null)
            {
                foreach (var child in flowNode.Children)
                {
                    var childNode = child as RunReportNode;
                    if (childNode != null)
                    {
                        if (outputReportUpdates.ContainsKey(childNode.OutputReportId))
                        {
                            var (newOutputId, deliveryDefinition) = outputReportUpdates[childNode.OutputReportId];
                            childNode.OutputReportId = newOutputId;
                            childNode.DeliveryTarget = deliveryDefinition;
                        }
                    }
                    else
                    {
                        UpdateOutputReport(child, outputReportUpdates);
                    }
                }
            }
        }

        /// <summary>
        /// A processing-command node is added without visiting its children; other nodes are
        /// descended into only when CanHaveChildren is true, and the HashSet drops repeated ids.
        /// </summary>
        private static void EnumerateProcessCommandNodeIds(CollationFlowNode node, HashSet<Guid> nodeIds)
        {
            if (node is ProcessingCommandNode)
            {
                nodeIds.Add(node.Id);
            }
            else if (node.CanHaveChildren)
            {
                foreach (var child in node.Children)
                {
                    EnumerateProcessCommandNodeIds(child, nodeIds);
                }
            }
        }
    }
}
