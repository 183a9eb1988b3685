/*
 * Maintains a tree of collation flow nodes and answers questions about it. Each parent keeps an
 * ordered Children list, and each child carries a Parent reference and a NextSibling link that
 * must agree with that list. The add, insert and remove methods edit the list through
 * GetEditableChildren and patch the sibling links around the change. Add and insert also pick the
 * child's required data context from the nearest ancestor that has one. Modifier helpers search a
 * node's Modifiers by assignable type and act on the first match. Recursive walks from a flow's
 * Root report dynamic or output content, collect processing command and output report ids, and
 * derive primary and secondary context types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Resources;


namespace LormeNix.Reporting.ReportEngine.DataCollation
{
    /// <summary>
    /// The methods accept nodes through the interface but cast them to TNode when storing them in
    /// Children, Parent or NextSibling, so the objects passed in are expected to be TNode
    /// instances.
    /// </summary>
    public static class CollationFlowHelper<TNode, TModifier>
        where TNode : class, ICollationFlowNode<TNode, TModifier>
        where TModifier : class, INodeModifier
    {
        /// <summary>
        /// Appends childNode as the last child. For example, with children [A, B] and ChildCount 2,
        /// B.NextSibling becomes C and C is then added at index 2.
        /// </summary>
        public static void AddChild(ICollationFlowNode<TNode, TModifier> parentNode, ICollationFlowNode<TNode, TModifier> childNode)
        {
            // The appended node becomes the last child, so any link it kept from an earlier
            // position is cleared.
            childNode.NextSibling = null;

            if (parentNode.ChildCount > 0)
            {
                // This must run before the Add below, while ChildCount - 1 still points at the old
                // last child rather than the new one.
                parentNode.Children[parentNode.ChildCount - 1].NextSibling = (TNode)childNode;
            }

            childNode.Parent = (TNode)parentNode;

            // Context is resolved by walking Parent references, so it works before the child is in
            // the list but needs Parent set on the line above.
            UpdateChildNodeRequiredContext(childNode, parentNode);
            parentNode.GetEditableChildren().Add((TNode)childNode);
        }

        /// <summary>
        /// Inserts childNode directly before targetNode, at the target's current index. For
        /// example, with [A, B, C] and target B at index 1, the child links to B, A links to the
        /// child, and the list becomes [A, child, B, C].
        /// </summary>
        public static void InsertChildAbove(
            ICollationFlowNode<TNode, TModifier> parentNode,
            ICollationFlowNode<TNode, TModifier> targetNode,
            ICollationFlowNode<TNode, TModifier> childNode)
        {
            int targetIndex = parentNode.Children.IndexOf((TNode)targetNode);

            if (targetIndex == -1)
            {
                // A target that is not a child of parentNode is an error here, whereas RemoveChild
                // ignores a missing child.
                throw new ArgumentException(EngineResourceHelper.GetResourceString("CollationFlowNode_TargetNodeNotExisted"));
            }

            childNode.Parent = (TNode)parentNode;
            childNode.NextSibling = (TNode)targetNode;

            UpdateChildNodeRequiredContext(childNode, parentNode);

            // When the target is the first child, there is no predecessor whose link needs
            // changing.
            if (targetIndex > 0)
            {
                parentNode.Children[targetIndex - 1].NextSibling = (TNode)childNode;
            }

            parentNode.GetEditableChildren().Insert(targetIndex, (TNode)childNode);
        }

        /// <summary>
        /// Unlinks childNode and splices its neighbours together. For example, removing B from [A,
        /// B, C] leaves A.NextSibling pointing at C; removing the last child sets the predecessor's
        /// link to null.
        /// </summary>
        public static void RemoveChild(ICollationFlowNode<TNode, TModifier> parentNode, ICollationFlowNode<TNode, TModifier> childNode)
        {
            int index = parentNode.Children.IndexOf((TNode)childNode);

            if (index == -1)
            {
                // A node that is not a child of parentNode is ignored without error.
                return;
            }

            // Get a reference to the next sibling of the child node that we want to remove

            ICollationFlowNode<TNode, TModifier> nextSibling = (ICollationFlowNode<TNode, TModifier>)childNode.NextSibling;

            // Unhook the child node that we want to remove

            childNode.Parent = null;
            // The next sibling was captured above because this line clears it.
            childNode.NextSibling = null;

            // If it's the first child, remove it and bail

            if (index == 0)
            {
                // The first child has no predecessor, so no sibling link needs repairing.
                parentNode.GetEditableChildren().RemoveAt(0);
                return;
            }

            // Get the previous sibling to connect it to the rest of the siblings

            ICollationFlowNode<TNode, TModifier> previousSibling = (ICollationFlowNode<TNode, TModifier>)parentNode.Children[index - 1];

            // Remove it from the list of children

            parentNode.GetEditableChildren().RemoveAt(index);

            // Hook up the previous sibling to the removed next sibling

            previousSibling.NextSibling = (TNode)nextSibling;
        }

        /// <summary>
        /// Finds the first modifier whose runtime type is assignable to the given type, which
        /// covers the same class, a subclass or an implemented interface. When nothing matches,
        /// foundModifier is null and the result is false.
        /// </summary>
        public static bool TryGetModifier(ICollationFlowNode<TNode, TModifier> node, Type type, out TModifier foundModifier)
        {
            foundModifier = null;

            foreach (TModifier modifier in node.Modifiers)
            {
                if (type.IsAssignableFrom(modifier.GetType()))
                {
                    foundModifier = modifier;
                    break;
                }
            }

            return foundModifier != null;
        }

        /// <summary>
        /// Same search as the Type overload, keyed by T. The match is tested before the "as T"
        /// cast, so foundModifier is non-null whenever a match is found.
        /// </summary>
        public static bool TryGetModifier<T>(ICollationFlowNode<TNode, TModifier> node, out T foundModifier)
            where T : class, INodeModifier
        {
            foundModifier = null;

            foreach (TModifier modifier in node.Modifiers)
            {
                var item = modifier as INodeModifier;

                if (typeof(T).IsAssignableFrom(item.GetType()))
                {
                    foundModifier = item as T;
                    break;
                }
            }

            return foundModifier != null;
        }

        public static bool CheckForModifier(ICollationFlowNode<TNode, TModifier> node, Type type)
        {
            return CollationFlowHelper<TNode, TModifier>.CheckForModifier(node.Modifiers, type);
        }

        /// <summary>
        /// Returns true at the first assignable modifier; an empty sequence gives false.
        /// </summary>
        public static bool CheckForModifier(IEnumerable<TModifier> modifiers, Type modifierType)
        {
            foreach (TModifier modifier in modifiers)
            {
                if (modifierType.IsAssignableFrom(modifier.GetType()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Skips the add when an existing modifier is assignable to the new modifier's runtime
        /// type. For example, when derived D is present, adding base B is skipped because B is
        /// assignable from D; when B is present, adding D still succeeds.
        /// </summary>
        public static void AddModifier(ICollationFlowNode<TNode, TModifier> node, TModifier modifier)
        {
            if (!CollationFlowHelper<TNode, TModifier>.CheckForModifier(node, modifier.GetType()))
            {
                node.GetEditableModifiers().Add(modifier);
            }
        }

        /// <summary>
        /// Removes only the first matching modifier; further modifiers of an assignable type stay
        /// on the node.
        /// </summary>
        public static void RemoveModifier(ICollationFlowNode<TNode, TModifier> node, Type type)
        {
            TModifier testProcessor;

            if (TryGetModifier(node, type, out testProcessor))
            {
                node.GetEditableModifiers().Remove(testProcessor);
            }
        }

        public static void RemoveAllModifiers(ICollationFlowNode<TNode, TModifier> node)
        {
            node.GetEditableModifiers().Clear();
        }

        /// <summary>
        /// Only context-based children are affected. An Error result leaves the child's current
        /// RequiredContextType unchanged.
        /// </summary>
        public static void UpdateChildNodeRequiredContext(ICollationFlowNode<TNode, TModifier> childNode, ICollationFlowNode<TNode, TModifier> parentNode)
        {
            var contextChildNode = childNode as IContextBasedNode<TNode, TModifier>;

            if (contextChildNode != null)
            {
                DataContextType requiredContext = FindBestChildNodeRequiredContext(contextChildNode, parentNode);

                if (requiredContext != DataContextType.Error)
                {
                    contextChildNode.RequiredContextType = requiredContext;
                }
            }
        }

        /// <summary>
        /// Returns Error when the child is null or allows at most one context, since there is
        /// nothing to choose. Otherwise it uses the nearest ancestor's required context, starting
        /// with parentNode itself. If that context is not allowed, it falls back to the first
        /// allowed one: with allowed [X, Y] and ancestor context Z, the result is X.
        /// </summary>
        public static DataContextType FindBestChildNodeRequiredContext(IContextBasedNode<TNode, TModifier> childNode, ICollationFlowNode<TNode, TModifier> parentNode)
        {
            // If the childnode has not multiple allowed contexts end

            if (childNode == null || childNode.AllowedContextTypes.Count <= 1)
            {
                return DataContextType.Error;
            }

            DataContextType requiredContext = DataContextType.Error;

            // Find the parent with the context type

            while (parentNode != null)
            {
                // Nodes that are not context-based report Error, so the walk passes over them to
                // the next ancestor.
                requiredContext = GetRequiredContextType(parentNode);
                if (requiredContext != DataContextType.Error)
                {
                    break;
                }

                // A null Parent makes parentNode null and ends the walk, leaving requiredContext
                // as Error.
                parentNode = parentNode.Parent as ICollationFlowNode<TNode, TModifier>;
            }

            // Bind it to the childnode

            if (requiredContext != DataContextType.Error)
            {
                List<DataContextType> allowedContextTypes = childNode.AllowedContextTypes;

                if (allowedContextTypes.Contains(requiredContext))
                {
                    return requiredContext;
                }
                else
                {
                    return allowedContextTypes[0];
                }
            }

            return DataContextType.Error;
        }

        /// <summary>
        /// A null collation gives false. Otherwise the result is true if any node carries an
        /// IDynamicModifier, whatever that modifier's settings are.
        /// </summary>
        public static bool IsDynamicCollationFlow(ICollationFlow<TNode, TModifier> collation)
        {
            bool hasDynamicNode = false;

            if (collation != null)
            {
                hasDynamicNode = IsDynamicNode(collation.Root);
            }

            return hasDynamicNode;
        }

        /// <summary>
        /// A null collation gives false; otherwise the tree is searched from Root with
        /// IsOutputNode, which skips excluded subtrees.
        /// </summary>
        public static bool HasOutputNodes(ICollationFlow<TNode, TModifier> collation)
        {
            bool hasOutputNode = false;

            if (collation != null)
            {
                hasOutputNode = IsOutputNode(collation.Root);
            }

            return hasOutputNode;
        }

        /// <summary>
        /// Reads collationFlow.Root directly, so the flow must not be null. The HashSet collapses
        /// repeated ids.
        /// </summary>
        public static HashSet<Guid> GetProcessCommandNodeIds(ICollationFlow<TNode, TModifier> collationFlow)
        {
            var nodeIds = new HashSet<Guid>();

            EnumerateProcessCommandNodeIds(collationFlow.Root, nodeIds);

            return nodeIds;
        }

        /// <summary>
        /// A true flag selects Previewing mode; false selects Processing mode.
        /// </summary>
        public static void SetProcessingCommandExecutionMode(ProcessingCommand processingCommand, bool isForPreview)
        {
            if (isForPreview == true)
            {
                processingCommand.ExecutionMode = ProcessingCommandExecutionMode.Previewing;
            }
            else
            {
                processingCommand.ExecutionMode = ProcessingCommandExecutionMode.Processing;
            }
        }

        public static void ClearProcessingCommandExecutionMode(ProcessingCommand processingCommand)
        {
            processingCommand.ExecutionMode = ProcessingCommandExecutionMode.Undefined;
        }

        /// <summary>
        /// A null node gives false. A node with no dynamic modifier, or with one whose
        /// HasDynamicInclusion is false, is included. Otherwise the modifier's IsNodeIncluded
        /// decides.
        /// </summary>
        public static bool IsNodeIncluded(ICollationFlowNode<TNode, TModifier> node)
        {
            var isIncluded = false;

            if (node != null)
            {
                if (TryGetModifier(node, out IDynamicModifier dynamicModifier) == true &&
                    dynamicModifier.HasDynamicInclusion == true)
                {
                    isIncluded = dynamicModifier.IsNodeIncluded;
                }
                else
                {
                    isIncluded = true;
                }
            }

            return isIncluded;
        }

        /// <summary>
        /// Tries to find all used output report ids in the Collation.
        /// </summary>
        public static bool TryFindUsedOutputReportIds(ICollationFlow<TNode, TModifier> collationFlow, out List<Guid> usedOutputReportIds)
        {
            // Returns true only when at least one id was found. The list can repeat an id when
            // several run report nodes share it.
            if (collationFlow != null)
            {
                usedOutputReportIds = FindOutputReportIdsInCollationNode(collationFlow.Root);
                return usedOutputReportIds.Count > 0;
            }

            usedOutputReportIds = null;
            return false;
        }

        /// <summary>
        /// Scans nodes in order, letting each report, loop or group node overwrite the ref values,
        /// and stops at the first node that leaves the primary context other than None. Values
        /// written by a node whose primary came out None remain unless a later node overwrites
        /// them. If no node is recognised, the caller's values are untouched.
        /// </summary>
        public static void InitializeContextTypesFromCollationFlow(IList<TNode> nodes,
                                                                   ref List<DataContextType> allowedContextTypes,
                                                                   ref DataContextType primaryContextType,
                                                                   ref DataContextType secondaryContextType)
        {
            foreach (var item in nodes)
            {
                var currentNode = (item as ICollationFlowNode<TNode, TModifier>);

                // The first matching case wins, so a node implementing several of these interfaces
                // is handled as a report node before a loop or group node.
                switch (currentNode)
                {
                    case IRunReportNode<TNode, TModifier> runReportNode:
                        GetContextFromReportNode(runReportNode, ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
                        break;
                    case IContextLoopNode<TNode, TModifier> loopNode:
                        GetContextFromLoopNode(loopNode, ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
                        break;
                    case ICollationGroupNode<TNode, TModifier> groupNode:
                        GetContextFromGroupNode(groupNode, ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
                        break;
                }

                // Done when we found a primary context

                if (primaryContextType != DataContextType.None)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Error serves as "this node has no context" for the ancestor walk in
        /// FindBestChildNodeRequiredContext.
        /// </summary>
        private static DataContextType GetRequiredContextType(ICollationFlowNode<TNode, TModifier> node)
        {
            var contextNode = node as IContextBasedNode<TNode,TModifier>;
            if (contextNode != null)
            {
                return contextNode.RequiredContextType;
            }
            return DataContextType.Error;
        }

        /// <summary>
        /// Depth-first search that returns at the first node, at any depth, carrying an
        /// IDynamicModifier.
        /// </summary>
        private static bool IsDynamicNode(TNode node)
        {
            // Determine if the current node is a Dynamic CollationFlowNode

            if (CollationFlowHelper<TNode, TModifier>.TryGetModifier(node, out IDynamicModifier _) == true)
            {
                return true;
            }

            // If the current node has children, stop processing if any are dynamic

            if (node.ChildCount > 0)
            {
                foreach (var childNode in node.Children)
                {
                    if (IsDynamicNode(childNode) == true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A node whose dynamic inclusion is switched on and that is not included is treated as
        /// absent, together with its whole subtree. Run report, include file and processing command
        /// nodes count as output; any other node counts only if one of its included descendants
        /// does.
        /// </summary>
        private static bool IsOutputNode(TNode node)
        {
            var mustBeIncluded = true;

            // Determine if we have a dynamic modifier to see if it shouldn't be included because of it

            if (CollationFlowHelper<TNode, TModifier>.TryGetModifier<IDynamicModifier>(node, out var dynamicModifier) == true)
            {
                if (dynamicModifier.HasDynamicInclusion == true && dynamicModifier.IsNodeIncluded == false)
                {
                    // Mark the node as excluded, so it shouldn't continue to process the children

                    mustBeIncluded = false;
                }
                else
                {
                    mustBeIncluded = true;
                }
            }

            if (mustBeIncluded == true)
            {
                // Determine if this is an Output Node first

                if (node is IRunReportNode<TNode, TModifier> ||
                    node is IIncludeFileNode<TNode, TModifier> ||
                    node is IProcessingCommandNode<TNode, TModifier>)
                {
                    return true;
                }

                // If the current node has children, stop processing if any are an Output Node

                if (node.ChildCount > 0)
                {
                    foreach (var childNode in node.Children)
                    {
                        if (IsOutputNode(childNode) == true)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Processing command nodes are collected without visiting their children. Other nodes are
        /// descended only when CanHaveChildren is true.
        /// </summary>
        private static void EnumerateProcessCommandNodeIds(ICollationFlowNode<TNode, TModifier> node, HashSet<Guid> nodeIds)
        {
            // Add the node if it's a ProcessCommand node, else enumerate it's children if any

            if (node is IProcessingCommandNode<TNode, TModifier>)
            {
                nodeIds.Add(node.Id);
            }
            else if (node.CanHaveChildren == true)
            {
                foreach (var childNode in node.Children)
                {
                    EnumerateProcessCommandNodeIds(childNode, nodeIds);
                }
            }
        }

        /// <summary>
        /// Only run report nodes contribute ids; include file and processing command nodes do not.
        /// Excluded nodes prune their subtree. Every other included node has its Children
        /// enumerated, and each level builds its own list that is merged into its caller's.
        /// </summary>
        private static List<Guid> FindOutputReportIdsInCollationNode(ICollationFlowNode<TNode, TModifier> node)
        {
            var outputFlowIds = new List<Guid>();

            // Ensure the the node is included based on Dynamic rules

            if (IsNodeIncluded(node) == true)
            {
                if (node is IRunReportNode<TNode, TModifier> runReportNode)
                {
                    // Item is an output node, return the Id

                    outputFlowIds.Add(runReportNode.OutputReportId);
                }
                else
                {
                    // Item is a branch node, enumerate its children if any

                    foreach (var childNode in node.Children)
                    {
                        outputFlowIds.AddRange(FindOutputReportIdsInCollationNode(childNode));
                    }
                }
            }

            return outputFlowIds;
        }

        /// <summary>
        /// Primary and allowed contexts come from the node's own required and allowed types; the
        /// secondary context comes from RequiredSecondaryContextType.
        /// </summary>
        private static void GetContextFromReportNode(IRunReportNode<TNode, TModifier> reportNode,
                                                     ref List<DataContextType> allowedContextTypes,
                                                     ref DataContextType primaryContextType,
                                                     ref DataContextType secondaryContextType)
        {
            GetContextFromNode(reportNode, ref allowedContextTypes, ref primaryContextType);
            secondaryContextType = reportNode.RequiredSecondaryContextType;
        }

        /// <summary>
        /// The secondary context comes from the first direct child that is a loop node; deeper
        /// loops are not examined. Without such a child, secondaryContextType keeps its previous
        /// value.
        /// </summary>
        private static void GetContextFromLoopNode(IContextLoopNode<TNode, TModifier> loopNode,
                                                   ref List<DataContextType> allowedContextTypes,
                                                   ref DataContextType primaryContextType,
                                                   ref DataContextType secondaryContextType)
        {
            GetContextFromNode(loopNode, ref allowedContextTypes, ref primaryContextType);

            foreach (var item in loopNode.Children)
            {
                var subLoopNode = item as IContextLoopNode<TNode, TModifier>;

                if (subLoopNode != null)
                {
                    secondaryContextType = subLoopNode.RequiredContextType;
                    break;
                }
            }
        }

        private static void GetContextFromNode(IContextBasedNode<TNode, TModifier> contextNode,
                                               ref List<DataContextType> allowedContextTypes,
                                               ref DataContextType primaryContextType)
        {
            primaryContextType = contextNode.RequiredContextType;
            allowedContextTypes = contextNode.AllowedContextTypes;
        }

        /// <summary>
        /// Searches children depth-first and stops at the first one that leaves the primary context
        /// other than None, so later siblings are not examined. A nested group is searched the same
        /// way before its next sibling.
        /// </summary>
        private static void GetContextFromGroupNode(ICollationGroupNode<TNode, TModifier> groupNode,
                                                    ref List<DataContextType> allowedContextTypes,
                                                    ref DataContextType primaryContextType,
                                                    ref DataContextType secondaryContextType)
        {
            // Get the first context node, we don't need to process all child nodes, but depth first over each node as the group node could have just one child 

            foreach (var item in groupNode.Children)
            {
                var childNode = item as ICollationFlowNode<TNode, TModifier>;

                switch (childNode)
                {
                    case IRunReportNode<TNode, TModifier> crn:
                        GetContextFromReportNode(crn, ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
                        break;
                    case IContextLoopNode<TNode, TModifier> loopNode:
                        GetContextFromLoopNode(loopNode, ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
                        break;
                    case ICollationGroupNode<TNode, TModifier> childGroupNode:
                        GetContextFromGroupNode(childGroupNode, ref allowedContextTypes, ref primaryContextType, ref secondaryContextType);
                        break;
                }

                // Done when we found a primary context

                if (primaryContextType != DataContextType.None)
                {
                    break;
                }
            }
        }
    }
}
