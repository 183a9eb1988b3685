/*
 * Builds trees of validation nodes from display property objects, and turns a chosen property leaf
 * into a baseline validation and its file data. The program-level nodes for program settings and
 * libraries carry only a DelayedPropertyLoading marker. Their properties are loaded when the
 * node's PostSelectionLoad fires and the user confirms, and are then walked recursively. For
 * selected entities, each manager's advanced display properties are walked one level into category
 * groups, and CombineData merges the per-entity trees so that matching groups fuse and a property
 * seen with several values becomes one leaf. Leaves carry PropertyValidationData, which
 * IsMyValidation, CreateValidation and ValidationFileName read back.
 */
using MacroHelpers.Helpers;
using MacroHelpers.Validation.Handlers.BaseClasses;
using MacroHelpers.Validation.Handlers.BaseHandlers.BaseClasses;
using MacroHelpers.Validation.Helpers;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Descriptors;
using LormeNix.DisplayProperties.Factory;
using LormeNix.Utilities;
using Daldaren.EntityManager;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Shared.DisplayProperties.WarningProperties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace  MacroHelpers.Validation.Handlers.ValidationHandlers
{
    internal class PropertyValidationHandler : BaseValidationHandler
    {
        /// <summary>
        /// Immutable record of one property leaf: the trimmed category, display name, owning
        /// display-property type name, converted value, where it was loaded from, and the "-&gt;"
        /// joined path of display-property names leading to it.
        /// </summary>
        internal class PropertyValidationData
        {
            public string Category { get; private set; }
            public string Name { get; private set; }
            public string TypeName { get; private set; }
            public string Value { get; private set; }
            public PropertyValidation.PropertyLocation Location { get; private set; }
            public string Path { get; private set; }

            public PropertyValidationData(string cat, string name, string typeName, string value, PropertyValidation.PropertyLocation location, string path)
            {
                Category = cat;
                Name = name;
                TypeName = typeName;
                Value = value;
                Location = location;
                Path = path;
            }

            public override string ToString()
            {
                // Debug text in the order location, type, category, name, value, for example "Job
                // - Pump - General - Speed - 10".
                return $"{Location} - {TypeName} - {Category} - {Name} - {Value}";
            }

        }

        /// <summary>
        /// Leaf data for properties whose value is a DisplayPropertiesTypeBase, so the converted
        /// bounds are kept alongside the value and written to the baseline file.
        /// </summary>
        private class PropertyMinMaxValidationData : PropertyValidationData
        {
            public string MaxValue { get; private set; }
            public string MinValue { get; private set; }

            public PropertyMinMaxValidationData(string cat, string name, string typeName, string value, string min, string max, PropertyValidation.PropertyLocation location, string path)
                : base(cat, name, typeName, value, location, path)
            {
                MaxValue = max;
                MinValue = min;
            }


            public override string ToString()
            {
                // Appends the maximum before the minimum, the reverse of the constructor's
                // argument order.
                return base.ToString() + $" - {MaxValue} - {MinValue}";
            }
        }

        public override ValidationCategory Category { get { return ValidationCategory.Properties; } }
        /// <summary>
        /// True because CreateValidation and ValidationFileName produce a baseline path and file
        /// contents for each chosen leaf.
        /// </summary>
        public override bool UtilizesBaselineFile { get { return true; } }

        /// <summary>
        /// Placeholder set as a node's ValidationData so that reading program settings or libraries
        /// waits until the node is selected; LoadDelayedProperties reads Location to pick the
        /// source.
        /// </summary>
        private class DelayedPropertyLoading
        {
            public PropertyValidation.PropertyLocation Location { get; private set; }

            public DelayedPropertyLoading(PropertyValidation.PropertyLocation location)
            {
                Location = location;
            }
        }

        /// <summary>
        /// Yields two lazily loaded nodes, one for program settings and one for libraries. Each is
        /// wired to LoadDelayedProperties so its children exist only after selection.
        /// </summary>
        public override IEnumerable<IMacroValidationNode> ValidationNodes_Program()
        {
            ValidationNode node = new ValidationNode(
                        "Program Settings",
                        $"Validate properties that exist in program settings.",
                        new DelayedPropertyLoading(PropertyValidation.PropertyLocation.ProgramSettings)
                    );
            node.PostSelectionLoad += LoadDelayedProperties;
            yield return node;

            node = new ValidationNode(
                        "Libraries",
                        $"Validate properties that exist in libraries.",
                        new DelayedPropertyLoading(PropertyValidation.PropertyLocation.Libraries)
                    );
            node.PostSelectionLoad += LoadDelayedProperties;
            yield return node;

            yield break;
        }

        /// <summary>
        /// Job-level validation yields no nodes for properties.
        /// </summary>
        public override IEnumerable<IMacroValidationNode> ValidationNodes_Job(IViewRouter view)
        {
            yield break;
        }

        /// <summary>
        /// Collects one non-recursive node per display-property object of every manager of every
        /// selected entity, then merges them across entities. With no selected entities, nothing is
        /// yielded.
        /// </summary>
        public override IEnumerable<IMacroValidationNode> ValidationNodes_SelectedEntities(IViewRouter view)
        {
            IEnumerable<IEntity> selectedEntities = BaseValidation.EntitiesToValidate_SelectedOnly<IEntity>(view.JobPortalEx());
            if (selectedEntities.Any())
            {
                List<ValidationNode> entityValidationData = new List<ValidationNode>();
                foreach (var entity in selectedEntities)
                {
                    ValidationNode entityNode = new ValidationNode(entity.EntityName, $"Properties for the {entity}.", Enumerable.Empty<ValidationNode>());
                    ValidationNode curNode = null;
                    var managers = view.JobPortalEx().Managers.GetManagersForEntity(entity);
                    foreach (EntityManagerBase manager in managers)
                    {
                        foreach (AdvancedDisplayPropertiesData displayData in manager.GetAdvancedDisplayProperties(entity))
                        {
                            DisplayPropertiesBase props = displayData.DisplayProps;
                            // Library and facility accessors are attached to the whole property
                            // tree before walking it, so property getters and converters that
                            // depend on them can resolve values.
                            DisplayPropertiesBaseUtilities.SetLibraryAccessorRecursively(props, view.JobPortalEx().Job.LibrarySettingsAccessor);
                            props.RecursivelySetFacilityAccessor(view.JobPortalEx().Job.FacilityAccessor);
                            curNode = GetValidationNodes(props, view.JobPortalEx().Job.LibrarySettingsAccessor, view.JobPortalEx().Job.FacilityAccessor, PropertyValidation.PropertyLocation.Job);
                            if (curNode != null) entityValidationData.Add(curNode);
                        }
                     }
                }
                // CombineData empties entityValidationData as it runs, so the list must not be
                // reused after this loop.
                foreach (ValidationNode data in CombineData(entityValidationData, PropertyValidation.PropertyLocation.Job))
                    yield return data;
            }

        }


        /// <summary>
        /// Builds the node for one display-property object. Recursive mode names the node after
        /// DisplayPropertyName and descends into dependent display properties. Non-recursive mode
        /// names it after DisplayPropertyTypeName and stops at category groups. Every call returns
        /// a new node and never null.
        /// </summary>
        private ValidationNode GetValidationNodes(DisplayPropertiesBase displayProps, LormeNix.Settings.ILibrarySettingsAccessor libAccessor, Daldaren.SuiteHelpers.FacilityAccessor facilityAccessor, PropertyValidation.PropertyLocation location, string path = null, bool recursive = false)
        {
            // The path grows one level per recursion; a child "Motor" under "Pump" gets the path
            // "Pump->Motor", and the root gets just its own name.
            if (string.IsNullOrWhiteSpace(path)) path = displayProps.DisplayPropertyName;
            else path += "->" + displayProps.DisplayPropertyName;
            // Null accessors are skipped, which is how LoadDelayedProperties walks program
            // settings and libraries without attaching accessors.
            if(libAccessor != null) DisplayPropertiesBaseUtilities.SetLibraryAccessorRecursively(displayProps, libAccessor);
            if (facilityAccessor != null) displayProps.RecursivelySetFacilityAccessor(facilityAccessor);

            ValidationNode ret = null;
            if (recursive) ret = new ValidationNode(displayProps.DisplayPropertyName, "Properties for the " + displayProps.DisplayPropertyName + " entity.", Enumerable.Empty<ValidationNode>());
            else ret = new ValidationNode(displayProps.DisplayPropertyTypeName, "Properties for the " + displayProps.DisplayPropertyTypeName + " entity.", Enumerable.Empty<ValidationNode>());
            // Maps each trimmed category to its property leaf nodes, so properties of the same
            // category end up under one group node.
            Dictionary<string, List<ValidationNode>> nodeList = new Dictionary<string, List<ValidationNode>>();


            var propDescriptors = displayProps.GetProperties();
            foreach (PropertyDescriptor property in propDescriptors)
            {
                // Only browsable properties become leaves.
                if (!property.IsBrowsable) continue;
                try
                {
                    // The category entry is created before the value is read, so a category whose
                    // only properties throw below still appears as an empty group.
                    if (!nodeList.ContainsKey(property.Category.Trim())) nodeList.Add(property.Category.Trim(), new List<ValidationNode>());
                    var catNodeList = nodeList[property.Category.Trim()];
                    ITypeDescriptorContext context = new MockedTypeDescriptorContext(displayProps, property);
                    PropertyValidationData data = GetValidationData(property, displayProps, context, location, path);
                    var value = property.GetValue((object)displayProps);
                    string valueConverted = property.Converter.ConvertToString(context, value);
                    valueConverted = valueConverted.Trim();
                    // The leaf label is "DisplayName: value" with both parts trimmed; CombineData
                    // later splits on the first ":" to recover the name part.
                    ValidationNode node = new ValidationNode(property.DisplayName.Trim() + ": " + valueConverted, property.Description, data);
                    catNodeList.Add(node);
                }
                catch (Exception ex) when (ex is NullReferenceException || ex is TargetInvocationException)
                {
                }
            }

            if (recursive)
            {
                // Both targets start as the node's own children; they are redirected only when
                // there are both dependent objects and categories, which need separating.
                var outerList = ret.ChildNodes;
                var innerList = ret.ChildNodes;
                var depProps = DisplayPropertyTracker.GetAllNecessaryProperties(displayProps);
                // With both present, the tree becomes node -> "Children" (dependent objects) and
                // node -> "Properties" (category groups); otherwise everything sits directly under
                // the node.
                if(depProps.Any() && nodeList.Any())
                {
                    ValidationNode childrenNode = new ValidationNode("Children", "Collection of the children for " + displayProps.DisplayPropertyName + ".", Enumerable.Empty<ValidationNode>());
                    ValidationNode propsNode = new ValidationNode("Properties", "Collection of the properties for " + displayProps.DisplayPropertyName + ".", Enumerable.Empty<ValidationNode>());
                    ret.ChildNodes.Add(childrenNode);
                    ret.ChildNodes.Add(propsNode);
                    outerList = childrenNode.ChildNodes;
                    innerList = propsNode.ChildNodes;
                }
                foreach (var dispProp in depProps)
                {
                    // Each dependent display-property object is walked with this node's path as
                    // its prefix and stays in recursive mode, so the whole dependency tree is
                    // expanded.
                    outerList.Add(GetValidationNodes(dispProp, libAccessor, facilityAccessor, location, path, recursive));
                }
                foreach (var node in nodeList)
                {
                    // The group node uses the category as both its name and its help text, and
                    // holds that category's leaves.
                    ValidationNode curNode = new ValidationNode(node.Key, node.Key, node.Value);
                    innerList.Add(curNode);
                }
            }
            else
            {
                foreach (var node in nodeList)
                {
                    ValidationNode curNode = new ValidationNode(node.Key, node.Key, node.Value);
                    ret.ChildNodes.Add(curNode);
                }
            }
            return ret;
        }

        /// <summary>
        /// Runs when a delayed node is selected. It proceeds only if the node holds a
        /// DelayedPropertyLoading and the user answers Yes; any other answer, or any other node,
        /// yields nothing. At most one recursive tree is returned.
        /// </summary>
        private IEnumerable<IMacroValidationNode> LoadDelayedProperties(IMacroValidationNode curNode, IUIMacroCallbacks callbacks)
        {
            if(curNode.ValidationData is DelayedPropertyLoading loader && 
                DisplayPropertiesBaseMessaging.ShowMessage(PriorityLevel.Critical, $"This will load properties that live in {curNode.Name}.{Environment.NewLine}Continue?", "Load settings", CommandStep.MessageSettings.MessageButtons.YesNoCancel, "LoadValidationProperties") == CommandStep.MessageSettings.MessageButtons.Yes)
            {
                // The cursor callback is optional and is invoked before the load starts.
                callbacks.Cursor?.Invoke();
                DisplayPropertiesBase displayPropBase = null;

                if(loader.Location == PropertyValidation.PropertyLocation.ProgramSettings)
                {
                    // Program settings come from a static method invoked through reflection with
                    // two null arguments; the returned CommandStep's grid properties are the root
                    // object.
                    displayPropBase = ((CommandStep)ReflectionHelper.SchemeTemplateCommandHandler_GetProgramSettingsMethod.Invoke(null, new object[2] { null, null })).ModalGridStyle.Properties;
                }
                else if(loader.Location == PropertyValidation.PropertyLocation.Libraries)
                {
                    // A fresh CommandStep is passed to the library manager dialog, and the
                    // properties it leaves in ModalGridStyle are walked.
                    CommandStep libManCS = new CommandStep();
                    LibraryManager.DoLibraryManagerDialog(libManCS, null);
                    displayPropBase = libManCS.ModalGridStyle.Properties;                    
                }

                // A location other than program settings or libraries leaves displayPropBase null,
                // so no node is yielded.
                if (displayPropBase != null)
                    yield return GetValidationNodes(displayPropBase, null, null, loader.Location, recursive: true);

                yield break;
            }

            yield break;
        }


        /// <summary>
        /// Merges nodes from several entities in one pass over a shrinking list. Each round takes
        /// the nodes that match the first remaining node, yields one merged node and removes the
        /// group from nodes, so the caller's list is consumed. The first remaining node always
        /// matches itself, so each round removes at least one node and the loop ends.
        /// </summary>
        private IEnumerable<ValidationNode> CombineData(List<ValidationNode> nodes, PropertyValidation.PropertyLocation location)
        {
            while (nodes.Any())
            {
                // Nodes are grouped by the first remaining node: a node with children, or without
                // PropertyValidationData, matches others by node Name, a leaf matches others by the
                // PropertyValidationData Name.
                var likeNodes = nodes.Where(a => (a.ChildNodes != null && a.ChildNodes.Any()) || !(a.ValidationData is PropertyValidationData) ? a.Name == nodes[0].Name : (a.ValidationData as PropertyValidationData).Name == (nodes[0].ValidationData as PropertyValidationData)?.Name).ToList();

                // Group nodes are merged by pooling all their children and combining those
                // recursively, so two entities' "General" groups become one "General" whose
                // matching leaves are merged in turn.
                if (likeNodes.First().ChildNodes != null && (likeNodes.First().ChildNodes.Any() || !(likeNodes.First().ValidationData is PropertyValidationData)))
                {
                    var kids = new List<ValidationNode>();
                    foreach (ValidationNode node in likeNodes.SelectMany(a => a.ChildNodes))
                    {
                        kids.Add(node);
                    }
                    var kidData = CombineData(kids, location);
                    var newNode = new ValidationNode(likeNodes.First().Name, likeNodes.First().HelpText, kidData);
                    yield return newNode;
                    foreach (var node in likeNodes)
                    {
                        nodes.Remove(node);
                    }
                }
                else
                {
                    if (likeNodes.Count() > 1)
                    {
                        // Distinct values are collected in first-seen order; the bounds come from
                        // the last min/max leaf in the group.
                        List<string> runningNames = new List<string>();
                        string minVal = null;
                        string maxVal = null;
                        foreach (var item in likeNodes)
                        {
                            PropertyValidationData data = item.ValidationData as PropertyValidationData;
                            if (!runningNames.Contains(data.Value)) runningNames.Add(data.Value);
                            if (data is PropertyMinMaxValidationData mmData)
                            {
                                minVal = mmData.MinValue;
                                maxVal = mmData.MaxValue;
                            }
                        }
                        // Sorted distinct values joined with a separator character form the stored
                        // value; entities with values "5", "3" and "5" give the values "3" and
                        // "5".
                        string combinedNames = string.Join("╠", runningNames.OrderBy(a => a));
                        PropertyValidationData newData = null;
                        if(minVal != null)
                        {
                            PropertyValidationData first = likeNodes.First().ValidationData as PropertyValidationData;
                            // Merged data has an empty path because the leaves came from different
                            // objects; category, name and type are taken from the first leaf.
                            newData = new PropertyMinMaxValidationData(first.Category, first.Name, first.TypeName, combinedNames, minVal, maxVal, location, string.Empty);
                        }
                        else
                        {
                            PropertyValidationData first = likeNodes.First().ValidationData as PropertyValidationData;
                            newData = new PropertyValidationData(first.Category, first.Name, first.TypeName, combinedNames, location, string.Empty);
                        }

                        // The label keeps the text before the first ":" of the first leaf, so
                        // "Speed: 5" and "Speed: 3" become "Speed: 3, 5".
                        string name = likeNodes.First().Name.Split(new string[] { ":" }, StringSplitOptions.None).First().Trim();

                        yield return new ValidationNode($"{name}: " + string.Join(", ", runningNames.OrderBy(a => a)), likeNodes.First().HelpText, newData);

                        foreach (var node in likeNodes)
                        {
                            nodes.Remove(node);
                        }
                    }
                    else
                    {
                        // A leaf found on only one entity passes through unchanged, keeping its
                        // original path.
                        yield return likeNodes.First();
                        nodes.Remove(likeNodes.First());
                    }
                }
            }
        }

        /// <summary>
        /// Builds the leaf data for one property. The category is trimmed but the display name and
        /// converted value are not. A value of DisplayPropertiesTypeBase also has its MinValue and
        /// MaxValue converted with the same converter and context.
        /// </summary>
        private PropertyValidationData GetValidationData(PropertyDescriptor property, DisplayPropertiesBase dispProps, ITypeDescriptorContext context, PropertyValidation.PropertyLocation location, string path)
        {
            string category = property.Category.Trim();
            string name = property.DisplayName;
            string dispPropType = dispProps.DisplayPropertyTypeName;
            string val = property.Converter.ConvertToString(context, property.GetValue(dispProps));
            PropertyValidationData ret = null;
            if(property.GetValue(dispProps) is DisplayPropertiesTypeBase nDispProp)
            {
                string min = property.Converter.ConvertToString(context, nDispProp.MinValue);
                string max = property.Converter.ConvertToString(context, nDispProp.MaxValue);
                ret = new PropertyMinMaxValidationData(category, name, dispPropType, val, min, max, location, path);
            }
            else
            {
                ret = new PropertyValidationData(category, name, dispPropType, val, location, path);
            }
            return ret;
        }
   
        /// <summary>
        /// Compares exact runtime types, so only nodes holding the two leaf data classes are
        /// claimed; group nodes and DelayedPropertyLoading placeholders are not.
        /// </summary>
        public override bool IsMyValidation(IMacroValidationNode node)
        {
            return node.ValidationData.GetType() == typeof(PropertyValidationData) || node.ValidationData.GetType() == typeof(PropertyMinMaxValidationData);
        }

        /// <summary>
        /// Uses only the first node's data. It returns null when no baseline path is given or when
        /// that node is not a property leaf.
        /// </summary>
        public override BaseValidation CreateValidation(IEnumerable<IMacroValidationNode> nodes, string baselineValidationPath = null)
        {
            if (!string.IsNullOrWhiteSpace(baselineValidationPath))
            {
                if (nodes.First().ValidationData is PropertyValidationData data)
                {
                    return new PropertyValidation(baselineValidationPath, 
                                                    data.Name, 
                                                    data.Value, 
                                                    data.Location);
                }
            }
            return null;

        }

        /// <summary>
        /// Fills fileData with class, category, name, value and path, plus max and min for bounded
        /// properties, and returns the file name. Non-leaf nodes give null for both.
        /// </summary>
        public override string ValidationFileName(IEnumerable<IMacroValidationNode> nodes, out string fileData)
        {
            if (nodes.First().ValidationData is PropertyValidationData data)
            {
                Dictionary<PropertyValidation.PropertyValidationItems, string> values = new Dictionary<PropertyValidation.PropertyValidationItems, string>();
                values.Add(PropertyValidation.PropertyValidationItems.Class, data.TypeName);
                values.Add(PropertyValidation.PropertyValidationItems.Category, data.Category);
                values.Add(PropertyValidation.PropertyValidationItems.Name, data.Name);
                values.Add(PropertyValidation.PropertyValidationItems.Value, data.Value);
                values.Add(PropertyValidation.PropertyValidationItems.Path, data.Path);
                if (data is PropertyMinMaxValidationData mmData)
                {
                    values.Add(PropertyValidation.PropertyValidationItems.Max, mmData.MaxValue);
                    values.Add(PropertyValidation.PropertyValidationItems.Min, mmData.MinValue);
                }
                // The fragments from GenerateBaselineFileData are concatenated with no separator
                // added.
                fileData = string.Join("", BaseValidation.GenerateBaselineFileData(values));
                // The category is left out when it equals the type name: "Pump", "Pump", "Speed"
                // gives "Pump_Speed", while "Pump", "General", "Speed" gives "Pump_General_Speed".
                if (data.TypeName == data.Category) return data.TypeName + "_" + data.Name;
                else return data.TypeName + "_" + data.Category + "_" + data.Name;
            }
            fileData = null;
            return null;
        }
    }
}
