/*
 * Builds validation nodes from the comparison data that entities expose, and turns grouped leaf
 * nodes into baseline comparisons. GenerateNodes walks each entity's GetComparisonData output.
 * CreateValidationNodeFromComparable recurses through collections and gives every leaf a backslash
 * path and a ComparisonDataProviderValidationData. GroupNodes later splits chosen leaves by
 * comparable type and entity name. Each group goes to ValidationFileName, which serializes its
 * path and value pairs into baseline text, and to CreateValidation, which builds the comparison
 * from the group's first node.
 */
using System.Collections.Generic;
using System.Linq;
using MacroHelpers.Validation.Handlers.BaseClasses;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;

namespace MacroHelpers.Validation.Handlers.ValidationHandlers
{
    internal class ComparisonDataProviderValidationHandler : BaseValidationHandler
    {
        public override ValidationCategory Category => ValidationCategory.ComparisonProvider;
        public override bool UtilizesBaselineFile => true;

        /// <summary>
        /// Partitions nodes by comparable type plus entity name, so all chosen values of one entity
        /// form one baseline file and one validation. For example, leaves of entity B1 with type T
        /// share the key "T:B1". Nodes whose data is of another type are left out of every group.
        /// </summary>
        public override IEnumerable<List<IMacroValidationNode>> GroupNodes(List<IMacroValidationNode> nodes)
        {
            Dictionary<string, List<IMacroValidationNode>> partitionedNodes =
                new Dictionary<string, List<IMacroValidationNode>>();

            foreach (IMacroValidationNode node in nodes)
            {
                if (node.ValidationData is ComparisonDataProviderValidationData cData)
                {
                    string key = $"{cData.Type}:{cData.EntityName}";
                    if (!partitionedNodes.ContainsKey(key))
                    {
                        partitionedNodes.Add(key, new List<IMacroValidationNode>());
                    }

                    partitionedNodes[key].Add(node);
                }
            }

            foreach (var groupedNodes in partitionedNodes.Values)
            {
                yield return groupedNodes;
            }
        }

        public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view)
        {
            // Job and selection modes differ only in which entities are gathered and in the
            // selection flag stored in each leaf.
            var ents = BaseValidation.EntitiesToValidate_JobOnly<IComparisonDataProvider>(view.JobPortalEx());
            if (ents.Any())
            {
                return GenerateNodes(ents, false);
            }

            return Enumerable.Empty<IMacroValidationNode>();
        }
        public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view)
        {
            var ents = BaseValidation.EntitiesToValidate_SelectedOnly<IComparisonDataProvider>(view.JobPortalEx());
            if (ents.Any())
            {
                return GenerateNodes(ents, true);
            }

            return Enumerable.Empty<IMacroValidationNode>();
        }

        /// <summary>
        /// Builds one node per entity holding its comparison data, and wraps these in per-type
        /// nodes only when more than one comparable type was seen.
        /// </summary>
        private IEnumerable<ValidationNode> GenerateNodes(IEnumerable<IComparisonDataProvider> ents, bool selection)
        {
            if (ents.Any())
            {
                var groupedEnts = new Dictionary<ComparableType, List<ValidationNode>>();

                foreach (var comparable in ents)
                {
                    // The type key is added before it is known whether the entity has any data, so
                    // a type can end up with an empty list; the Count > 0 check below skips such
                    // types.
                    if (!groupedEnts.ContainsKey(comparable.EntityComparableType))
                    {
                        groupedEnts.Add(comparable.EntityComparableType, new List<ValidationNode>());
                    }

                    var nodes = new List<ValidationNode>();
                    // A fresh path dictionary per entity keeps the path bookkeeping for different
                    // entities apart.
                    var assocData = new Dictionary<string, List<ComparisonDataProviderValidationData>>();

                    foreach (var data in comparable.GetComparisonData())
                    {
                        nodes.Add(CreateValidationNodeFromComparable(data, comparable, comparable.EntityName,
                            selection, assocData));
                    }
                    // An entity with no comparison data gets no node.
                    if (nodes.Any())
                    {
                        groupedEnts[comparable.EntityComparableType].Add(new ValidationNode(comparable.EntityName,
                            $"Validate entity specific information for {comparable.EntityName}.", nodes));
                    }
                }

                // Count includes types whose lists are empty, so two types where one is empty
                // still produce a single wrapping type node.
                if (groupedEnts.Count > 1)
                {
                    foreach (var typeAndNode in groupedEnts)
                    {
                        if (typeAndNode.Value.Count > 0)
                        {
                            yield return new ValidationNode(typeAndNode.Key.ToString(),
                                $"Validate entity specific information for {typeAndNode.Key}.", typeAndNode.Value);
                        }
                    }
                }
                else if (groupedEnts.Count == 1)
                {
                    // With exactly one type, the wrapper is skipped and the entity nodes are
                    // returned at the top level.
                    foreach (var node in groupedEnts.Values.First())
                    {
                        yield return node;
                    }
                }
            }
        }

        /// <summary>
        /// Recursively turns one comparable item into a node. The path grows by a backslash and the
        /// item's name at each level: entity B1, collection Loads and item Dead give B1\Loads\Dead.
        /// Every path, including collection paths, gets an entry in the shared dictionary, and each
        /// leaf's data is appended under its own path. An item that is none of the three handled
        /// kinds returns null.
        /// </summary>
        internal static ValidationNode CreateValidationNodeFromComparable(BaseComparableData data,
            IComparisonDataProvider comparable, string path, bool selected,
            Dictionary<string, List<ComparisonDataProviderValidationData>> assocaitedData)
        {
            ValidationNode vNode = null;
            path += "\\" + data.Name;

            if (!assocaitedData.ContainsKey(path))
            {
                assocaitedData.Add(path, new List<ComparisonDataProviderValidationData>());
            }

            if (data is ComparableDataCollection collection)
            {
                var nonLinkedNodes = new List<ValidationNode>();
                foreach (var nData in collection.Data)
                {
                    nonLinkedNodes.Add(CreateValidationNodeFromComparable(nData, comparable, path, selected,
                        assocaitedData));
                }

                // Collection nodes carry only children, no validation data, and their label
                // includes the item count, such as "Loads - 3 Items".
                vNode = new ValidationNode($"{collection.Name} - {collection.Data.Count} Items",
                    $"Validate the {data.Name} for the entity.", nonLinkedNodes);
            }
            else if (data is ComparableData stringData)
            {
                var valData = new ComparisonDataProviderValidationData(data, selected, comparable.EntityName, path,
                    comparable.EntityComparableType);
                assocaitedData[path].Add(valData);

                vNode = new ValidationNode($"{stringData.Name} - {stringData.Value}",
                    $"Validate the {data.Name} for the entity.", valData);
                // Each leaf's link identifier is its full path, so leaves with the same entity and
                // item path share an identifier.
                vNode.LinkedNodeIdentifier = path;
            }
            else if (data is ComparableDataWithTolerance tolerance)
            {
                var valData = new ComparisonDataProviderValidationData(data, selected, comparable.EntityName, path,
                    comparable.EntityComparableType);
                assocaitedData[path].Add(valData);

                vNode = new ValidationNode($"{tolerance.Name} - {tolerance.DisplayValue}",
                    $"Validate the {data.Name} for the entity.", valData);
                vNode.LinkedNodeIdentifier = path;
            }

            return vNode;
        }

        public override bool IsMyValidation(IMacroValidationNode node)
        {
            return node.ValidationData.GetType() == typeof(ComparisonDataProviderValidationData);
        }

        public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes,
            string baselineValidationPath = null)
        {
            // Without a baseline path no comparison is built and null is returned.
            if (!string.IsNullOrWhiteSpace(baselineValidationPath))
            {
                if (nodes.First().ValidationData is ComparisonDataProviderValidationData data)
                {
                    // Only the first node's type, entity name and selection flag are used, which
                    // relies on GroupNodes putting a single entity in each group; the inverse of
                    // Selected is passed as the last argument.
                    return new ComparisonDataProviderValidation(baselineValidationPath,
                        $"Compare specific data for {data.EntityName}", data.Type, data.EntityName, !data.Selected);
                }
            }

            return null;
        }

        /// <summary>
        /// Serializes every node's path and value into baseline text, and names the file after the
        /// type and entity the nodes share.
        /// </summary>
        public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
        {
            if (nodes.Any())
            {
                bool setData = false;
                ComparableType? compType = null;
                string entName = "";

                List<Dictionary<System.Enum, string>> data = new List<Dictionary<System.Enum, string>>();

                foreach (var n in nodes)
                {
                    if (n.ValidationData is ComparisonDataProviderValidationData cData)
                    {
                        var dict = new Dictionary<System.Enum, string>();
                        dict.Add(ComparisonDataProviderValidation.ComparisonDataItems.Path, cData.Path);
                        dict.Add(ComparisonDataProviderValidation.ComparisonDataItems.Value, cData.ComparableData);
                        data.Add(dict);

                        // The first matching node sets the expected type and entity. Any later
                        // mismatch sets both to null, and they stay null, because null never
                        // equals a real type or name.
                        if (!setData)
                        {
                            compType = cData.Type;
                            entName = cData.EntityName;
                            setData = true;
                        }
                        else if (cData.Type != compType || entName != cData.EntityName)
                        {
                            compType = null;
                            entName = null;
                        }
                    }
                }

                // Each node contributes a Path entry and a Value entry under the "Data" heading,
                // and the returned pieces are joined with no separator.
                fileData = string.Join("", BaseValidation.GenerateBaselineFileData("Data", data));

                // All nodes of type T for entity B1 give T_B1_ComparableData; mixed entities, or
                // no node carrying comparison data, give the generic name ComparableData.
                if (!compType.HasValue || entName == null)
                {
                    return "ComparableData";
                }

                return $"{compType}_{entName}_ComparableData";
            }

            fileData = null;
            return null;
        }

        /// <summary>
        /// Snapshot of one leaf value: its text form, entity, path, type, and whether it came from
        /// a selection.
        /// </summary>
        internal class ComparisonDataProviderValidationData
        {
            public string ComparableData { get; private set; }
            public bool Selected { get; private set; }
            public ComparableType Type { get; private set; }
            public string EntityName { get; private set; }
            public string Path { get; private set; }

            public ComparisonDataProviderValidationData(BaseComparableData data, bool selection, string entName,
                string path, ComparableType type)
            {
                Selected = selection;
                EntityName = entName;
                Path = path;
                Type = type;

                if (data is ComparableData stringData)
                {
                    ComparableData = stringData.Value;
                }
                else if (data is ComparableDataWithTolerance tolerance)
                {
                    // A tolerance value is stored as the value and the tolerance joined by a
                    // separator character, so both travel in one string; any other data kind
                    // leaves ComparableData null.
                    ComparableData = $"{tolerance.Value}{"╬"}{tolerance.Tolerance}";
                }
            }

            public override string ToString()
            {
                return Path + " - " + ComparableData;
            }
        }
    }
}
