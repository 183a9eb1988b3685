namespace LormeNix.Reporting.Helper.DataCollation {
  using LormeNix.Foundation.Utilities.Collections;
  using LormeNix.Reporting.BusinessEntities.DataCollation;
  using LormeNix.Reporting.ReportEngine.DataContext;
  using LormeNix.Reporting.ReportEngine.DataProvider;
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using ResourcesReporting = LormeNix.Reporting.Resources;
  using LormeNix.Reporting.SystemHelper;

  /// <summary>
  /// Helper methods to discover required value analysis context traversal paths of a current and predefined chain of data providers
  /// </summary>
  public static class PathFinder {
    #region Fields 
    /// <summary>The caching mechanism for processed Context traversal paths available by ContextManager type name.</summary>
    private static MultiMap<string, DataTraversalPath> _traversalPathMap;
    #endregion

    #region Static Public Methods
    /// <summary>
    /// Performs the tasks of determining needed relationship traversal paths within the chain of ContextManagers, from a pre-structured collection of traversal paths and categories.
    /// </summary>
    /// <param name="rootNode">The first categoryNode in the collation Flow.  Needed to determine the starting context type.</param>
    /// <param name="primaryContextType">Context of the data provider valid to the first (root) categoryNode.</param>
    /// <param name="contextManager">ContextManager that is currently associated with the application.  Used to create proper context manager for the report data provider when needed.</param>
    /// <param name="availableTraversalPaths">
    /// Completed collection where each element carries both traversal paths available within that context, and the
    /// CategoryNodes they are associated with. Completion should follow the pattern, where clausedTypeName matches
    /// the category type being processed during the collection's completion. The object types construct should generally
    /// match those provided in this class's Search methods. If the data collation flow has no traversal path dependencies,
    /// since it consits of a single SchemeCategory, then this property (or parent object) may be null.
    /// </param>
    /// <param name="errorMessage">An explanation of the problem.  String empty if no error. </param>
    /// <returns>true if successful</returns>
    public static Boolean FindRequiredPaths(CollationFlowNode rootNode, DataContextType primaryContextType, IContextManager contextManager, List<DataTraversalPath> availableTraversalPaths, out String errorMessage) {
      String rootContextManagerTypeName = String.Empty;
      if (contextManager != null) {
        rootContextManagerTypeName = contextManager.GetType().FullName;
        if (availableTraversalPaths != null) {
          // The cache is replaced, not merged, so paths supplied for an earlier flow are dropped;
          // every later lookup goes through this map.
          _traversalPathMap = new MultiMap<String, DataTraversalPath>();
          // Supplied paths are filed under the current manager's full type name, so lookups for
          // that manager never ask the manager itself for its paths.
          _traversalPathMap.AddRange(rootContextManagerTypeName, availableTraversalPaths);
        } // if (availableTraversalPaths != null)
      } // if (contextManager != null)

      // discover paths
      return FindPathToChildren(rootNode, primaryContextType, rootContextManagerTypeName, out errorMessage);
    }

    /// <summary>
    /// Method to iterate through a CollationFlowNode tree structure in search of the needed data
    /// relationship traversal paths
    /// </summary>
    /// <param name="startNode">CategoryNode to begin the search</param>
    /// <param name="parentContextType">Context type of the parenting node</param>
    /// <param name="parentContextManagerTypeName">Context manager that is the provider to the parent node</param>
    /// <param name="errorMessage">out string used to get error message</param>
    /// <returns>true if successful</returns>
    private static Boolean FindPathToChildren(
      CollationFlowNode startNode, DataContextType parentContextType,
      String parentContextManagerTypeName, out String errorMessage
    ) {
      CultureInfo culture = CultureInfo.InvariantCulture;

      errorMessage = String.Empty;

      // find paths for each CollationFlowNode in the tree, including the startCategoryNode
      if (FindPathToNode(startNode, parentContextType, parentContextManagerTypeName) == false) {
        // Messages are formatted with the invariant culture; the resource text supplies the
        // wording and the node name fills its placeholder.
        errorMessage = String.Format(culture,
          ResourcesReporting.ReportingResourceHelper.GetResourceString("CollationFlow_UnreachableNodeFormat"),
          startNode.Name);
        return false;
      }

      // if this is a RunReportNode, need to ensure path to the secondary context
      RunReportNode reportNode = startNode as RunReportNode;
      if (reportNode != null) {
        // A report node needs a route to its secondary context as well as to its own required
        // context; either one missing fails the whole flow.
        if (FindPathToSecondaryContext(reportNode) == false) {
          errorMessage = String.Format(culture,
                                       ResourcesReporting.ReportingResourceHelper.GetResourceString(
                                         "CollationFlow_UnreachableSecondaryFormat"),
                                       startNode.Name);
          return false;
        } // if (FindPathToSecondaryContext(...
      } // if (reportNode != null) {...

      // horizontal-ize all categories in this subtree
      if (startNode.ChildCount > 0) {
        // Children inherit the parent's context unless this node is context based, in which case
        // its own required type and manager become the starting point for them.
        String contextManagerTypeName = parentContextManagerTypeName;
        ContextBasedNode categoryNode = startNode as ContextBasedNode;
        if (categoryNode != null) {
          parentContextType = categoryNode.RequiredContextType;
          contextManagerTypeName = categoryNode.RequiredContextManagerTypeName;
        }

        foreach (CollationFlowNode child in startNode.Children) {
          // The first unreachable child stops the walk, and its message is the one returned.
          if (FindPathToChildren(child, parentContextType, contextManagerTypeName, out errorMessage) == false)
            return false;
        } // foreach (SchemeCategory category in startCategoryNode.Children) {...
      }

      return true;
    }

    /// <summary>
    /// Operation to locate a required child traversal path for a CollationFlowNode that is a RunReportNode
    /// </summary>
    /// <param name="reportNode">The node looking to establish path</param>
    /// <returns>Boolean used to indicate if operation was successful</returns>
    private static Boolean FindPathToSecondaryContext(RunReportNode reportNode) {
      // No data in the item (SchemeData), OR the context type matches the Categories required context type
      if (DataContextType.None == reportNode.RequiredSecondaryContextType
        || reportNode.RequiredSecondaryContextType == reportNode.RequiredContextType) {
        return true;
      }

      // if this category is aware of alternate traversal path options, than check to see if
      // one is available, and if so, use it
      List<DataTraversalPath> paths =
        CollectAllValidPaths(reportNode.RequiredContextType,
          reportNode.RequiredSecondaryContextType, reportNode.RequiredContextManagerTypeName);

      if (paths.Count > 0) {
        // The first path is taken because the collected list is sorted shortest, then lightest,
        // first.
        reportNode.PathToSecondary = paths[0];
        return true;
      }

      // else, bail
      return false;
    }

    /// <summary>
    /// determines if, and if necessary what, path to use for a given node
    /// (i.e., what type of context to create and whether to use DrillDown or Conversion to create it)
    /// </summary>
    /// <param name="node">node to find a path for</param>
    /// <param name="parentContextType">context type of the parent of the node</param>
    /// <param name="parentContextManagerTypeName">full type name of the context manager that provided data to the patent node</param>
    /// <returns>true if successful, false if no path is found</returns>
    private static Boolean FindPathToNode(CollationFlowNode node, DataContextType parentContextType, String parentContextManagerTypeName) {
      // this is a generic CollationFlowNode; no context transition or path needed
      // just bail and move on
      ContextBasedNode cbNode = node as ContextBasedNode;
      if (cbNode == null) {
        // Nodes that are not context based need no transition and never fail.
        return true;
      }

      // can occur for the root node only; the first node attached to the main chain.
      // such a node should list validChain as a valid type, so its required type will
      // be validChain and no path is needed.
      if (cbNode.RequiredContextType == DataContextType.None) {
        return true;
      }

      DataContextType requiredContextType = cbNode.RequiredContextType;
      String requiredContextManagerTypeName = cbNode.RequiredContextManagerTypeName;

      if (requiredContextManagerTypeName == parentContextManagerTypeName) {
        // contexts come from the same manager

        if (parentContextType == requiredContextType) // both valid, chain continues unchanged
          return true;

        // chain transition, with no data transform ... parent context is acceptable
        if (cbNode.AllowedContextTypes.Contains(parentContextType)) {
          cbNode.RequiredContextType = parentContextType;
          return true;
        }

        // chain transition, from the parent to a sibling context
        List<DataTraversalPath> pathsFromParent =
          CollectAllValidPaths(parentContextType, requiredContextType, parentContextManagerTypeName);
        if (pathsFromParent.Count > 0) {
          // A drill path is kept only when the manager matches; otherwise the code falls through
          // to conversion.
          cbNode.PathFromParent = pathsFromParent[0];
          return true;
        }
      }

      DataContextType convertedContextType;

      // check with data provider helper class to see how to transform from the parent to this node's context
      if (DataProviderHelper.CanConvertContextType(
            parentContextType, parentContextManagerTypeName, requiredContextType, requiredContextManagerTypeName,
            cbNode.AllowedContextTypes, out convertedContextType)) {
        // conversion possible without drilling
        cbNode.RequiredContextType = convertedContextType;
        // Direct conversion replaces the required type with the converted one and clears any drill
        // path, so the node may end up on a different type than it asked for.
        cbNode.PathFromParent = null;
        return true;
      } else {
        // check to see if we can drill from the parent, then transform
        List<DataTraversalPath> pathsFromParent =
          CollectAllValidPaths(parentContextType, requiredContextType, parentContextManagerTypeName);

        // Second option: drill in the parent's manager to the required type, then convert that
        // type over to the node's manager.
        if (pathsFromParent.Count > 0 &&
          DataProviderHelper.CanConvertContextType(
            requiredContextType, parentContextManagerTypeName,
            requiredContextType, requiredContextManagerTypeName,
            cbNode.AllowedContextTypes, out convertedContextType)) {
          cbNode.PathFromParent = pathsFromParent[0];
          cbNode.RequiredContextType = convertedContextType;
          return true;
        } else {
          // chain transition, from a sibling to this context
          if (DataProviderHelper.CanConvertContextType(
            parentContextType, parentContextManagerTypeName, parentContextType, requiredContextManagerTypeName,
            null, out convertedContextType)) {
            List<DataTraversalPath> pathsFromParentToNode =
             CollectAllValidPaths(convertedContextType, requiredContextType, requiredContextManagerTypeName);
            if (pathsFromParentToNode.Count > 0) {
              cbNode.PathFromParent = null;   // no drill
              cbNode.PathFromConversion = pathsFromParentToNode[0];   // transform path

              return true;
            }
          }
        }
      }
      // Every option failed, so the node cannot be reached from its parent.
      return false;
    }

    /// <summary>
    /// Method to collect all valid paths available for a set of parameters
    /// </summary>
    /// <param name="parentContextType">Parent context type from which traversal originates</param>
    /// <param name="childContextType">Child context type for which traversal will arrive</param>
    /// <param name="contextManagerFullTypeName">Full type name of the context manager from which the data provider that will perform the traversal originates</param>
    /// <returns>List of DataTraversalPath - can be an empty list if no paths are found</returns>
    private static List<DataTraversalPath> CollectAllValidPaths(
      DataContextType parentContextType, DataContextType childContextType, String contextManagerFullTypeName
    ) {
      List<DataTraversalPath> validPaths = new List<DataTraversalPath>();
      // A blank manager name, such as the empty name used when no context manager was supplied,
      // yields no paths.
      if (!String.IsNullOrWhiteSpace(contextManagerFullTypeName)) {
        // provided a valid ContextManager type name
        IEnumerable<DataTraversalPath> candidatePaths = RetriveAvailableTraversalPaths(contextManagerFullTypeName);
        if (candidatePaths != null) {
          // valid context manager, with proper static data member set to an IEnumerable<DataTraversalPath>

          foreach (DataTraversalPath path in candidatePaths) {
            // if both endpoints are in the path and they are connected via specified associations
            if (path.Contains(parentContextType) && path.Contains(childContextType) &&
              path.GetAssociationsFromAToB(parentContextType, childContextType).Count > 0) {
              validPaths.Add(path);
            }
          }
        }
        if (validPaths.Count > 1) {
          // if more than one valid path, sort so one with the minimum number of contexts comes first, then the one with the least weight

          validPaths.Sort((DataTraversalPath pathA, DataTraversalPath pathB) => {
            // Fewer contexts win; weight breaks ties. For example, lengths 3 and 3 with weights 5
            // and 2 put the weight 2 path first.
            Int32 result = pathA.Length - pathB.Length;
            if (result == 0) {
              result = pathA.Weight - pathB.Weight;
            }
            return result;
          });
        }
      }
      return validPaths;
    }

    /// <summary>
    /// Retrieves the available data traversal paths for a particular type of context manager.
    /// </summary>
    /// <param name="contextManagerFullTypeName">The full type name geting traversal path listing</param>
    /// <returns>The collection of available data traversal paths.</returns>
    private static IEnumerable<DataTraversalPath> RetriveAvailableTraversalPaths(String contextManagerFullTypeName) {
      IEnumerable<DataTraversalPath> result = null;
      if (_traversalPathMap == null) {
        // The map is created lazily when no paths were ever supplied, so lookups work even before
        // FindRequiredPaths has run.
        _traversalPathMap = new MultiMap<String, DataTraversalPath>();
      }
      if (!_traversalPathMap.TryGetValues(contextManagerFullTypeName, out result)) {
        // not already a known type in this scheme
        IContextManager manager = DataProviderHelper.GetContextManagerFromTypeName(contextManagerFullTypeName);
        if (manager != null) {
          // the type is valid
          IEnumerable<DataTraversalPath> paths = manager.GetDataTraversalPaths();
          _traversalPathMap.AddRange(contextManagerFullTypeName, paths);
          result = paths;
        }
      }
      // Null when the type name does not resolve to a manager; callers then treat it as no paths.
      return result;
    }
    #endregion
  }
}
