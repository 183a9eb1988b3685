using System;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  /// <summary>
  /// Utility class for determining if paths can be found from a root node (typically an Include File node)
  /// to all it's children. Paths are determined by Context types supported by the parent and child node.
  /// </summary>
  /// <typeparam name="TNode">A type that implements ICollationFlowNode and INodeModifier and should inherit from BaseStructureNode</typeparam>
  public static class PathFinder<TNode, TModifier>
    where TNode : class, ICollationFlowNode<TNode, TModifier>
    where TModifier : class, INodeModifier
  {
    // A static dictionary so paths only need to be calculated once.
    private static MultiMap<string, DataTraversalPath> _traversalPathMap = new MultiMap<string, DataTraversalPath>();

    /// <summary>
    /// Finds possible paths to children from a root node and populates ContextPathDetail.
    /// </summary>
    /// <param name="rootNode">The root node.</param>
    /// <param name="primaryContextType">Type of the primary context.</param>
    /// <param name="contextManager">The context manager.</param>
    /// <param name="availableTraversalPaths">A base list of all possible and valid context paths given a Context Manager</param>
    /// <param name="errorMessage">An error message if a connection could not be found.</param>
    /// <returns>
    ///   <c>true</c> if a connection can be established; otherwise <c>false</c>.
    /// </returns>
    public static bool FindRequiredPaths(ICollationFlowNode<TNode, TModifier> rootNode, DataContextType primaryContextType, IContextManager contextManager,
      List<DataTraversalPath> availableTraversalPaths, out string errorMessage)
    {
      // Stays empty when there is no context manager; CollectAllValidPaths then finds no paths for
      // any node that needs a conversion path.
      var contextManagerName = string.Empty;

      if (contextManager != null)
      {
        contextManagerName = contextManager.GetType().FullName;
        if (availableTraversalPaths != null)
        {
          // The map is replaced rather than added to, so paths cached earlier for any other
          // context manager type are dropped on each call that supplies paths.
          _traversalPathMap = new MultiMap<string, DataTraversalPath>();
          _traversalPathMap.AddRange(contextManagerName, availableTraversalPaths);
        }
      }
      
      // Validation stops at the first node that cannot be reached, and errorMessage names only
      // that node.
      return FindPathToChildren(rootNode, primaryContextType, contextManagerName, out errorMessage);
    }

    private static bool FindPathToChildren(ICollationFlowNode<TNode, TModifier> startNode, DataContextType parentContextType, string parentContextManagerTypeName, out string errorMessage)
    {
      errorMessage = string.Empty;
      if (!FindPathToNode(startNode, parentContextType, parentContextManagerTypeName))
      {
        errorMessage = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("CollationFlow_UnreachableNodeFormat"), startNode.Name);            
         return false;
      }

      // A report node must also reach its secondary context from its own required context, checked
      // after its primary path was settled.
      if (startNode is IRunReportNode<TNode, TModifier> reportNode && !FindPathToSecondaryContext(reportNode))
      {
        errorMessage = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("CollationFlow_UnreachableSecondaryFormat"), startNode.Name);
        return false;
      }

      if (startNode.ChildCount > 0)
      {
        // 'childContextType' is the parent to the node's children...
        var childContextType = parentContextType;
        var contextManagerTypeName = parentContextManagerTypeName;

        // If the context type is adjusted below, use that context type for children...
        if (startNode is IContextBasedNode<TNode, TModifier> contextNode)
        {
          // Read after FindPathToNode, which may have changed RequiredContextType, so children
          // start from the adjusted type.
          childContextType = contextNode.RequiredContextType;
          contextManagerTypeName = contextNode.RequiredContextManagerTypeName;
        }

        // Handle child nodes...
        foreach (var node in startNode.Children)
        {
          // Depth-first; errorMessage is overwritten by each child call, so on success it ends as
          // the last child's empty string.
          if (!FindPathToChildren(node, childContextType, contextManagerTypeName, out errorMessage))
          {
            return false;
          }
        }
      }

      return true;
    }


    private static bool FindPathToSecondaryContext(IRunReportNode<TNode, TModifier> reportNode)
    {
      // No secondary context, or one equal to the primary, needs no path and leaves
      // PathToSecondary untouched.
      if (reportNode.RequiredSecondaryContextType == DataContextType.None || reportNode.RequiredSecondaryContextType == reportNode.RequiredContextType)
      {
        return true;
      }

      // if the context types are different, there must be a path from the report's required context type to the secondary context type...
      var bestPathToSecondary = CollectAllValidPaths(reportNode.RequiredContextType, reportNode.RequiredSecondaryContextType, reportNode.RequiredContextManagerTypeName);
      
      if (bestPathToSecondary.Count > 0)
      {
        // The list is sorted shortest first, so index 0 is the preferred path.
        reportNode.PathToSecondary = bestPathToSecondary[0];
        return true;
      }

      return false;
    }

    /// <summary>
    /// It was found that some path options were not getting considered. An example would be an Apply Xslt
    /// child node that was options for the parent, and at a similar generation level as BC Job, ... but a shorter path.
    /// This method searches for alternative paths...
    /// </summary>
    /// <param name="node"></param>
    /// <param name="parentContextType"></param>
    /// <param name="parentContextManagerTypeName"></param>
    /// <returns>
    ///   <c>true</c> if able to find an alternative path; otherwise <c>false</c>.
    /// </returns>
    private static bool FindPathToNode(ICollationFlowNode<TNode, TModifier> node, DataContextType parentContextType, string parentContextManagerTypeName)
    {
      // Nodes without a context requirement are always reachable and are not changed.
      if (!(node is IContextBasedNode<TNode, TModifier> contextNode) || contextNode.RequiredContextType == DataContextType.None)
      {
        return true;
      }
      var requiredContextType = contextNode.RequiredContextType;
      var requiredContextManager = contextNode.RequiredContextManagerTypeName;

      // Direct paths are tried only within an equivalent context manager; otherwise the checks
      // fall through to the conversion attempts below.
      if (DataProviderHelper.IsEquivalentContextManagerType(requiredContextManager, parentContextManagerTypeName))
      {
        // if the context types are the same, we are done...
        if (parentContextType == requiredContextType)
        {
          return true;
        }

        // Handle ApplyXslt context manager allowing the context type to be adjusted...
        if (contextNode.AllowedContextTypes.Contains(parentContextType))
        {
          // Rewrites the node's required type to the parent's type, so the node's configuration is
          // changed by validation.
          contextNode.RequiredContextType = parentContextType;
          return true;
        }

        // if the context types are different, there must be a path from the parent context type to the child context type...
        var bestPathFromParent = CollectAllValidPaths(parentContextType, requiredContextType, parentContextManagerTypeName);

        if (bestPathFromParent.Count > 0)
        {
          contextNode.PathFromParent = bestPathFromParent[0];
          return true;
        }
      }

      // By converting the type we should be able to get to the children of the child context type...
      if (DataProviderHelper.CanConvertContextType(parentContextType, parentContextManagerTypeName, requiredContextType, requiredContextManager, contextNode.AllowedContextTypes, out var convertedContextType))
      {
        contextNode.RequiredContextType = convertedContextType;
        // A pure conversion needs no traversal, so any path set on an earlier check is cleared.
        contextNode.PathFromParent = null;
        return true;
      }

      // By using a path from the parent context type to the required context type, the required context type can be converted to the desired conversion type (from configuration)...
      var pathsFromParent = CollectAllValidPaths(parentContextType, requiredContextType, parentContextManagerTypeName);
      if (pathsFromParent.Count > 0 && DataProviderHelper.CanConvertContextType(requiredContextType, parentContextManagerTypeName, requiredContextType, requiredContextManager, contextNode.AllowedContextTypes, out convertedContextType))
      {
        contextNode.PathFromParent = pathsFromParent[0];
        contextNode.RequiredContextType = convertedContextType;
        return true;
      }

      // By using a path from the required node conversion types back to the parent context type, the parent context type can be converted to the required node's context type...
      if (DataProviderHelper.CanConvertContextType(parentContextType, parentContextManagerTypeName, parentContextType, requiredContextManager, null, out convertedContextType))
      {
        // Searched under the required node's context manager, because the converted type belongs
        // to it.
        var pathFromConversion = CollectAllValidPaths(convertedContextType, requiredContextType, requiredContextManager);
        if (pathFromConversion.Count > 0)
        {
          contextNode.PathFromParent = null;
          contextNode.PathFromConversion = pathFromConversion[0];
          return true;
        }
      }

      // Leaves the node unchanged when every strategy fails.
      return false;
    }

    /// <summary>
    /// Given a parent context type and a child context type, this method will determine all possible traversal paths from the parent to child.
    /// </summary>
    /// <param name="parentContextType"></param>
    /// <param name="childContextType"></param>
    /// <param name="contextManagerFullTypeName"></param>
    private static List<DataTraversalPath> CollectAllValidPaths(DataContextType parentContextType, DataContextType childContextType, string contextManagerFullTypeName)
    {
      // There may be different paths from the parent context to the child context... Some may
      // have the right context types, but some may not have the correct associations.
      // Return the path with the correct associations, or if more than one, return the shortest of the paths.

      var validPaths = new List<DataTraversalPath>();
      // A blank manager name yields an empty list, never null.
      if (!string.IsNullOrWhiteSpace(contextManagerFullTypeName))
      {
        var contextTraversals = RetriveAvailableTraversalPaths(contextManagerFullTypeName);
        if (contextTraversals != null)
        {
          foreach (var traversalPath in contextTraversals)
          {
            // A path qualifies only if it holds both types and has at least one association from
            // parent to child; having both types alone is not enough.
            if (traversalPath.Contains(parentContextType) && traversalPath.Contains(childContextType) &&
                traversalPath.GetAssociationsFromAToB(parentContextType, childContextType).Count > 0)
            {
              validPaths.Add(traversalPath);
            }
          }
        }
        if (validPaths.Count > 1)
        {
          // Shorter paths win; for equal length the lower weight wins. For example, lengths 3 and
          // 2 put the length-2 path first; two length-2 paths with weights 5 and 1 put weight 1
          // first.
          validPaths.Sort((pathA, pathB) =>
          {
            // Compare the path lengths first, then use the weight if there is a tie
            int comparison = pathA.Length - pathB.Length;

            if (comparison == 0)
            {
              comparison = pathA.Weight - pathB.Weight;
            }

            return comparison;
          });
        }
      }

      return validPaths;
    }

    /// <summary>
    /// Retrieves the available traversal paths for the given context manager.
    /// </summary>
    /// <param name="contextManagerFullTypeName">Full type name of the context manager.</param>
    private static IEnumerable<DataTraversalPath> RetriveAvailableTraversalPaths(string contextManagerFullTypeName)
    {
      IEnumerable<DataTraversalPath> contextTraversals = null;
      // Caches lazily for manager types not seeded by FindRequiredPaths; an unknown type returns
      // null and caches nothing, so it is retried on the next lookup.
      if (!_traversalPathMap.TryGetValues(contextManagerFullTypeName, out contextTraversals))
      {
        // If the data has not yet been cached, build a instance to retrieve and add to collection...
        var cm = DataProviderHelper.GetContextManagerFromTypeName(contextManagerFullTypeName);
        
        if (cm != null)
        {
          contextTraversals = cm.GetDataTraversalPaths();
          _traversalPathMap.AddRange(contextManagerFullTypeName, contextTraversals);
        }
      }

      return contextTraversals;
    }
  }
}
