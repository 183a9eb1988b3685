using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Descriptors;
using static Daldaren.Shared.CommandStep;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Shared.DisplayProperties.WarningProperties;
using Daldaren.Windows;
using Daldaren.Windows.ServiceLayer;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace MacroHelpers.Helpers
{
    public class DisplayPropertyTracker
    {
        private const string schemeSelector = "DisplaySchemeSelection";

        public enum SerializedFileVersion
        {
            /// <summary>
            /// Indicates the original file format where the props were serialized like normal objects.
            /// </summary>
            BeforeNestedProps = 0,
            /// <summary>
            /// Indicates the file format where the assembly and name for each type are added so it can be created directly instead of recursively looking through the properties tree for the associated property
            /// </summary>
            BeforeAssemblyInclusion = 1,
            /// <summary>
            /// Indicates the file format where actions (for MergedDisplayProperties currently) are executed before attempting to apply the changes.
            /// </summary>
            BeforeActionsIncluded = 2,
            /// <summary>
            /// Indicates the current file format where the actions are serialized rather than being stored in objects when recording user interactions.
            /// </summary>
            Current = 3
        }

        /// <summary>
        /// Class for keeping track of action info for an action that was triggered when this tracker was created
        /// </summary>
        public class ActionInfo
        {
            /// <summary>
            /// The name of the action that was triggered
            /// </summary>
            public string ActionName { get; set; }
            /// <summary>
            /// The full display path to the selected item, ie: Mod->Settings->MergeOne; Without the actual class name at the end
            /// </summary>
            public string SelectedDisplayClassPath { get; set; }
            /// <summary>
            /// The full display path to the container item, ie: Mod->Settings; Without the actual class name at the end
            /// </summary>
            public string ContainerDisplayClassPath { get; set; }

            /// <summary>
            /// The expected type of the selected item (Name, Assembly, Version)
            /// </summary>
            public string SelectedPropertyType { get; set; }

            /// <summary>
            /// The expected type of the container item (Name, Assembly, Version)
            /// </summary>
            public string ContainerPropertyType { get; set; }

            private ActionInfo() { }

            public ActionInfo(string name, string selectedPath, string containerPath, string selectedPropertyType, string containerPropertyType)
            {
                ActionName = name;
                SelectedDisplayClassPath = selectedPath;
                ContainerDisplayClassPath = containerPath;
                SelectedPropertyType = selectedPropertyType;
                ContainerPropertyType = containerPropertyType;
            }
        }

        List<ActionInfo> _actionsToExecute;

        [XmlElement]
        public ActionInfo[] ActionsToPerform
        {
            get { return _actionsToExecute != null ? _actionsToExecute.ToArray() : new ActionInfo[0]; }
            // A null value from the serializer leaves any existing list unchanged, rather than
            // clearing it.
            set  { if (value != null) { _actionsToExecute = new List<ActionInfo>(value); } }
        }

        Dictionary<string, string> propertyModifications;

        [XmlElement]
        public (string key, string value)[] PersistedInformation
        {
            // The dictionary is flattened to tuples for XML. On load, duplicate keys make the
            // setter throw, because it uses Add.
            get { return propertyModifications?.Select(kvp => (kvp.Key, kvp.Value))?.ToArray() ?? Array.Empty<(string key, string value)>(); }
            set
            {
                propertyModifications = new Dictionary<string, string>();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        propertyModifications.Add(item.key, item.value);
                    }
                }
            }
        }

        HashSet<string> _propertyRemovals;
        [XmlElement]
        public string[] PersistedRemovals
        {
            get { return _propertyRemovals != null ? _propertyRemovals.ToArray() : new string[0]; }
            set
            {
                _propertyRemovals = new HashSet<string>();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        _propertyRemovals.Add(item);
                    }
                }
            }
        }

        HashSet<string> _propertyAdditions;
        [XmlElement]
        public string[] PersistedAdditions
        {
            get { return _propertyAdditions != null ? _propertyAdditions.ToArray() : new string[0]; }
            set 
            {
                _propertyAdditions = new HashSet<string>();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        _propertyAdditions.Add(item);
                    }
                }
            }
        }

        [XmlElement]
        public int FileVersion { get; set; }

        [XmlIgnore]
        public Dictionary<string, string> PropertyModifications
        {
            get { return propertyModifications; }
        }
        [XmlIgnore]
        public HashSet<string> PropertyRemovals
        {
            get { return _propertyRemovals; }
        }
        [XmlIgnore]
        public HashSet<string> PropertyAdditions
        {
            get { return _propertyAdditions; }
        }

        [XmlIgnore]
        private List<string> DuplicateProperties {  get; set; }

        [XmlIgnore]
        private bool UseNestedProperties
        {
            // Version 0 files are flat. Every later version includes the tree path in keys and
            // walks children.
            get { return FileVersion > (int)SerializedFileVersion.BeforeNestedProps; }

        }

        [XmlIgnore]
        public List<KeyValuePair<string, string>> OriginalProperties { get; set; }


        /// <summary>
        /// Constructor used for serialization
        /// </summary>
        private DisplayPropertyTracker() { }

        [XmlIgnore]
        DisplayPropertiesBase _baseProperties;

        /// <summary>
        /// Creates an instance of DisplayPropertyTracker that will keep track of the requested properties from the given props and compared to a "new" instances of the same properties to determine which values differ.
        /// </summary>
        /// <param name="propsToTrack">The DisplayPropertiesBase to track the properties from</param>
        public DisplayPropertyTracker(DisplayPropertiesBase propsToTrack)
        {
            // New recordings always use the current format, which turns on every version-dependent
            // branch.
            this.FileVersion = (int)SerializedFileVersion.Current;
            DuplicateProperties = new List<string>();
            // The starting values are captured here. UpdatePersistedInformationFromUserChanges
            // later replaces them with only the differences.
            this.propertyModifications = this.GetProperties(propsToTrack, true, "");
            _baseProperties = propsToTrack;
        }

        /// <summary>
        /// Constructor allowing a list of key value pairs to be forced into the output instead of relying on comparing the starting to modified. Perfect for ensuring something is tracked that might not have originally been set.
        /// </summary>
        /// <param name="forcedValues">The key value pairs to forcibly track</param>
        internal DisplayPropertyTracker(List<KeyValuePair<string, string>> forcedValues)
        {
            FileVersion = (int)SerializedFileVersion.Current;
            propertyModifications = new Dictionary<string, string>();
            foreach (var item in forcedValues)
            {
                propertyModifications.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Adds info to the _actionsToExecute list for an object action being triggered.
        /// </summary>
        /// <param name="action">The action that was triggered</param>
        /// <param name="context">The IDisplayProperties class the action was triggered off of</param>
        /// <param name="container">The container for the class that the action is associated with</param>
        public void AddObjectActionTriggeredEvent(ObjectAction action, IDisplayProperties context, IDisplayPropertiesTree container)
        {
            if (_actionsToExecute == null)
            {
                _actionsToExecute = new List<ActionInfo>();
            }

            // Paths are searched from the tree given to the constructor. When a tracker has no
            // tree, no paths are found and both are recorded as null.
            var dispPaths = GetDisplayPaths(new IDisplayProperties[] { context, container });
            Tuple<IDisplayProperties, string> selectedPath = null;
            Tuple<IDisplayProperties, string> containerPath = null;
            if (dispPaths.Any())
            {
                if (dispPaths[0].Item1 == context)
                {
                    selectedPath = dispPaths[0];
                    containerPath = dispPaths.Count == 2 ? dispPaths[1] : null;
                }
                else
                {
                    containerPath = dispPaths[0];
                    selectedPath = dispPaths.Count == 2 ? dispPaths[1] : null;
                }
            }

            var selectedPathString = selectedPath?.Item2;
            var selectedPropertyType = selectedPath != null ? selectedPath.Item1.GetMacroStandardTypeName() : null;
            var containerPathString = containerPath?.Item2;
            var containerPropertyType = containerPath != null ? containerPath.Item1.GetMacroStandardTypeName() : null;

            _actionsToExecute.Add(new ActionInfo(action.Name, selectedPathString, containerPathString, selectedPropertyType, containerPropertyType));
        }

        /// <summary>
        /// Recording this type of object action is not supported; always throws.
        /// </summary>
        /// <param name="action">The action that was triggered</param>
        /// <param name="context">The IDisplayProperties class the action was triggered off of</param>
        /// <param name="container">The container for the class that the action is associated with</param>
        /// <param name="selectedProperty">The actual PropertyDescriptor that the action is associated with</param>
        public void AddObjectActionSelectedTriggeredEvent(ObjectAction action, IDisplayProperties context, IDisplayPropertiesTree container, PropertyDescriptor selectedProperty) 
        {
            // Only AddObjectActionTriggeredEvent records actions, and every other kind throws, so
            // a recording that contains one of them fails as soon as that action occurs.
            throw new Exception("This type of action is not currently supported for recording. Please track your steps and input a new ticket so this can be added.");
        }

        /// <summary>
        /// Recording this type of object action is not supported; always throws.
        /// </summary>
        /// <param name="action">The action that was triggered</param>
        /// <param name="context">The IDisplayProperties class the action was triggered off of</param>
        /// <param name="container">The container for the class that the action is associated with</param>
        /// <param name="selectedProperty">The actual PropertyDescriptor that the action is associated with</param>
        public void AddObjectActionGridItemSelectedTriggeredEvent(ObjectAction action, IDisplayProperties context, IDisplayPropertiesTree container, PropertyGridArgs selectedProperty) 
        {
            throw new Exception("This type of action is not currently supported for recording. Please track your steps and input a new ticket so this can be added.");
        }

        /// <summary>
        /// Recording this type of object action is not supported; always throws.
        /// </summary>
        /// <param name="action">The action that was triggered</param>
        /// <param name="gridStyle">The PropertyGridComplexListStyle from the PropertyGridComplexList class the action was triggered off of</param>
        /// <param name="associatedObject">The associated object from the PropertyGridComplexList class the action was triggered off of</param>
        public void AddObjectActionSelectionListChangedTriggeredEvent(ObjectAction action, PropertyGridComplexListStyle gridStyle, object associatedObject) 
        {
            throw new Exception("This type of action is not currently supported for recording. Please track your steps and input a new ticket so this can be added.");
        }

        /// <summary>
        /// Recording this type of object action is not supported; always throws.
        /// </summary>
        /// <param name="action">The action that was triggered</param>
        /// <param name="context">The IDisplayProperties class the action was triggered off of. This must be a DisplayPropertiesBase type</param>
        /// <param name="container">The container for the class that the action is associated with</param>
        /// <param name="associatedObject">The associated object from the IDisplayProperties class the action was triggered off of. This must be a DisplayPropertiesBase type</param>
        public void AddObjectActionAssociatedObjectTriggeredEvent(ObjectAction action, IDisplayProperties context, IDisplayPropertiesTree container, object associatedObject)
        {
            throw new Exception("This type of action is not currently supported for recording. Please track your steps and input a new ticket so this can be added.");
        }

        /// <summary>
        /// Recording this type of object action is not supported; always throws.
        /// </summary>
        /// <param name="action">The action that was triggered</param>
        public void AddObjectActionUpdatePropertiesTreeTriggeredEvent(ObjectAction action) 
        { 
            throw new Exception("This type of action is not currently supported for recording. Please track your steps and input a new ticket so this can be added.");
        }

        /// <summary>
        /// Gets the display path to the given IDisplayProperties class
        /// </summary>
        /// <param name="propsToFind">The IDisplayProperties to find the display path to</param>
        /// <returns></returns>
        private List<Tuple<IDisplayProperties, string>> GetDisplayPaths(params IDisplayProperties[] propsToFind)
        {
            List<Tuple<IDisplayProperties, string>> foundPaths = new List<Tuple<IDisplayProperties, string>>();
            if (_baseProperties != null)
            {
                foundPaths = GetDisplayPaths(string.Empty, propsToFind.ToList(), _baseProperties);
            }
            return foundPaths;
        }

        /// <summary>
        /// Helper function that does the recursion on gathering the display paths to the given IDisplayProperties class
        /// </summary>
        /// <param name="curPath">The current path</param>
        /// <param name="propsToFind">The IDisplayPropertiesBase class to find the path to</param>
        /// <param name="curProps">The current class to look through</param>
        /// <returns>The found IDisplayProperties classes and the paths to them</returns>
        private static List<Tuple<IDisplayProperties, string>> GetDisplayPaths(string curPath, List<IDisplayProperties> propsToFind, DisplayPropertiesBase curProps)
        {
            List<Tuple<IDisplayProperties, string>> foundPaths = new List<Tuple<IDisplayProperties, string>>();
            curPath = curProps.GetPathName(curPath);
            // The loop counts down so that RemoveAt does not skip items. The shared list shrinks
            // as matches are found, which lets the whole search end once every target has been
            // found.
            for (int i = propsToFind.Count -1; i >= 0; --i)
            {
                var findItem = propsToFind[i];
                if (curProps == findItem)
                {
                    foundPaths.Add(new Tuple<IDisplayProperties, string>(findItem, curPath));
                    propsToFind.RemoveAt(i);
                }
            }

            if (propsToFind.Any())
            {
                var childProps = GetAllNecessaryProperties(curProps);
                foreach (var child in childProps)
                {
                    // Reference equality decides a match. The list passed down is the same
                    // instance, so the siblings that follow stop searching once it is empty.
                    foundPaths.AddRange(GetDisplayPaths(curPath, propsToFind, child as DisplayPropertiesBase));
                    if (!propsToFind.Any())
                    {
                        break;
                    }
                }
            }

            return foundPaths;
        }

        /// <summary>
        /// Gets the IDisplayPropertiesBase class to the given display paths.
        /// </summary>
        /// <param name="currentProps"></param>
        /// <param name="propsToFind"></param>
        /// <returns>The found IDisplayPropertiesBase class and the path to it</returns>
        private static List<Tuple<DisplayPropertiesBase, string>> GetDisplayPropertiesFromPaths(DisplayPropertiesBase currentProps, params string[] propsToFind)
        {
            List<Tuple<DisplayPropertiesBase, string>> foundPaths = new List<Tuple<DisplayPropertiesBase, string>>();
            if (currentProps != null)
            {
                foundPaths = GetDisplayPropertiesFromPaths(string.Empty, propsToFind.ToList(), currentProps);
            }
            return foundPaths;
        }

        /// <summary>
        /// Gets the display path to the given display path recursively.
        /// </summary>
        /// <param name="curPath">The current path</param>
        /// <param name="propsToFind">The paths to find the properties at</param>
        /// <param name="curProps">The current properties to look through</param>
        /// <returns>The properties that were found at the given paths and the path to it</returns>
        private static List<Tuple<DisplayPropertiesBase, string>> GetDisplayPropertiesFromPaths(string curPath, List<string> propsToFind, DisplayPropertiesBase curProps)
        {
            List<Tuple<DisplayPropertiesBase, string>> foundPaths = new List<Tuple<DisplayPropertiesBase, string>>();
            curPath = curProps.GetPathName(curPath);
            for (int i = propsToFind.Count - 1; i >= 0; --i)
            {
                var findItem = propsToFind[i];
                // Paths must match exactly as GetPathName builds them. Names that are the same
                // under one parent resolve to the first node visited.
                if (findItem == curPath)
                {
                    foundPaths.Add(new Tuple<DisplayPropertiesBase, string>(curProps, curPath));
                    propsToFind.RemoveAt(i);
                }
            }

            if (propsToFind.Any())
            {
                var childProps = GetAllNecessaryProperties(curProps);
                foreach (var child in childProps)
                {
                    foundPaths.AddRange(GetDisplayPropertiesFromPaths(curPath, propsToFind, child as DisplayPropertiesBase));
                    if (!propsToFind.Any())
                    {
                        break;
                    }
                }
            }

            return foundPaths;
        }

        public void UpdatePersistedInformationFromUserChanges(DisplayPropertiesBase modifiedProps)
        {
            // The second snapshot is taken from the edited tree and compared with the one taken at
            // construction. Equal values are dropped, and keys that exist only before or only
            // after become removals or additions.
            Dictionary<string, string> newPropertyModifications = GetProperties(modifiedProps, false, "");

            OriginalProperties = new List<KeyValuePair<string, string>>();
            foreach (var origProp in propertyModifications)
            {
                string newValue;
                if (newPropertyModifications.TryGetValue(origProp.Key, out newValue))
                {
                    if (origProp.Value == newValue)
                    {
                        // Value matches, no changes need to be tracked for the property
                        newPropertyModifications.Remove(origProp.Key);
                    }
                    else if (newPropertyModifications.ContainsKey(origProp.Key))
                    {
                        OriginalProperties.Add(origProp);
                    }
                }
                else
                {
                    // Property is missing from the new property modifications, indicating that the property was removed when it wasn't suppose to be
                    if (_propertyRemovals == null)
                    {
                        _propertyRemovals = new HashSet<string>();
                    }
                    var key = origProp.Key.GetPathAndTypeFromKey(out string type);
                    // Removals and additions are stored as "Type|Path", taken from the key through
                    // GetPathAndTypeFromKey, and not as full descriptor keys.
                    _propertyRemovals.Add($"{type}|{key}");
                }
            }

            foreach (var newSetting in newPropertyModifications)
            {
                // The property was not originally tracked which means it was added accidentally
                if (!propertyModifications.ContainsKey(newSetting.Key))
                {
                    if (_propertyAdditions == null)
                    {
                        _propertyAdditions = new HashSet<string>();
                    }
                    string key = newSetting.Key.GetPathAndTypeFromKey(out string type);
                    _propertyAdditions.Add($"{type}|{key}");
                }
            }

            if (PropertyRemovals != null && PropertyRemovals.Any())
            {
                // A copy is taken so entries can be removed from the dictionary while iterating.
                // Any modification under a removed path is discarded, because that property will
                // not exist at replay.
                var keyValuePairs = newPropertyModifications.ToArray();
                foreach (var propertyRemoval in PropertyRemovals)
                {
                    var parts = propertyRemoval.Split('|');
                    var pathPart = parts[1];
                    for (int i = keyValuePairs.Length - 1; i >= 0; --i)
                    {
                        var pathAndType = keyValuePairs[i].Key.GetPathAndTypeFromKey(out var _);
                        if (pathPart == pathAndType)
                        {
                            newPropertyModifications.Remove(keyValuePairs[i].Key);
                        }
                    }
                }
            }

            if (this.DuplicateProperties != null && this.DuplicateProperties.Any())
            {
                List<string> duplicates = new List<string>();
                foreach (var item in newPropertyModifications)
                {
                    if (this.DuplicateProperties.Contains(item.Key))
                    {
                        duplicates.Add(item.Key);
                    }
                }

                if (duplicates.Any())
                {
                    // When two descriptors map to the same key, only the first value was recorded,
                    // so the user is warned that replay may set the wrong one.
                    string popuptext = "You are attempting to track a property change for an property that contains a duplicate. This has the potential to not work during playback. The duplicate should be investigated." + Environment.NewLine + "Duplicates: " + string.Join(Environment.NewLine, duplicates);
                    DisplayPropertiesBaseMessaging.ShowMessage(PriorityLevel.Message, popuptext, "Unhandled Duplicate Properties", MessageSettings.MessageButtons.OK, "UnhandledDuplicatesMessage");
                }
            }
            
            CleanUnnecessaryCustomSettings(newPropertyModifications);
            this.propertyModifications = new Dictionary<string, string>(newPropertyModifications);
        }

        /// <summary>
        /// Removes any display scheme selections that are set to custom settings
        /// </summary>
        /// <param name="propsToClean">The properties to run the clean up on</param>
        private static void CleanUnnecessaryCustomSettings(Dictionary<string, string> propsToClean)
        {
            if (propsToClean != null)
            {
                var remove = new List<string>();
                // A scheme selector reading "<Custom Settings>" only reflects that individual
                // settings were edited. Replaying it would change nothing, so it is dropped.
                var keyValuePairs = propsToClean.Where(a => a.Key.Contains(schemeSelector)).ToList();
                foreach (var item in keyValuePairs)
                {
                    if (item.Value == "<Custom Settings>")
                    {
                        remove.Add(item.Key);
                    }
                }

                foreach (var item in remove)
                {
                    propsToClean.Remove(item);
                }
            }
        }

        /// <summary>
        /// Flattens the given properties into a dictionary and sets the path to it for every contained property
        /// </summary>
        /// <param name="currentProps"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static Dictionary<string, DisplayPropertiesBase> FlattenProperties(DisplayPropertiesBase currentProps, string path = null)
        {
            var returnDictionary = new Dictionary<string, DisplayPropertiesBase>();
            path = currentProps.GetPathName(path);

            // Empty handlers are attached on every flatten call and never detached, so repeated
            // flattening adds more of them.
            currentProps.NameChanged += (name, oldName) => { };
            currentProps.ItemAdded += (IDisplayProperties props) => { };
            currentProps.ItemDeleted += (IDisplayProperties props) => { };

            // The first path seen wins. A later node with the same display path is left out of the
            // snapshot.
            returnDictionary.Add(path, currentProps);
            var props = GetAllNecessaryProperties(currentProps);
            foreach (DisplayPropertiesBase child in props)
            {
                var subDict = FlattenProperties(child, path);
                foreach (var item in subDict)
                {
                    if (!returnDictionary.ContainsKey(item.Key))
                    {
                        returnDictionary.Add(item.Key, item.Value);
                    }
                }
            }
            return returnDictionary;
        }

        /// <summary>
        /// Retrieves the given properties as strings for easy serialization.
        /// </summary>
        /// <param name="props"></param>
        /// <param name="instantiateDuplicate">A boolean indicating if any found duplicate property sets can have their duplicate instance automatically fixed. </param>
        /// <param name="currentName"></param>
        private Dictionary<string, string> GetProperties(DisplayPropertiesBase props, bool instantiateDuplicate = false, string currentName = "")
        {
            currentName = props.GetPathName(currentName);

            var propValues = new Dictionary<string, string>();

            foreach (PropertyDescriptor item in props.GetProperties())
            {
                if (!item.IsBrowsable) { continue; }
                var value = item.GetValue(props);
                // A converter is used only when it can go both ways with strings, because a value
                // that cannot be parsed back could never be replayed. A null property value throws
                // at GetType.
                var converter = item.Converter ?? TypeDescriptor.GetConverter(value.GetType());
                MockedTypeDescriptorContext mocked = new MockedTypeDescriptorContext(props, item);
                if (converter != null && converter.CanConvertTo(mocked, typeof(string)) && converter.CanConvertFrom(mocked, typeof(string)))
                {
                    var convertedValue = (string)converter.ConvertTo(mocked, System.Globalization.CultureInfo.CurrentCulture, value, typeof(string));
                    var propertyName = GetPropertyName(item, currentName, props);
                    // When keys collide, the first value is kept and the key is logged in
                    // DuplicateProperties. UpdatePersistedInformationFromUserChanges warns about
                    // these if they change.
                    if (!propValues.ContainsKey(propertyName))
                    {
                        propValues.Add(propertyName, convertedValue);
                    }
                    else if (!this.DuplicateProperties.Contains(propertyName))
                    {
                        this.DuplicateProperties.Add(propertyName);
                    }
                }
            }

            // Files older than the nested format store only top-level values, and their keys have
            // no path part, so children are not walked.
            if (UseNestedProperties)
            {
                foreach (DisplayPropertiesBase disdItem in GetAllNecessaryProperties(props))
                {
                    foreach (var item in GetProperties(disdItem, instantiateDuplicate, currentName))
                    {
                        if (!propValues.ContainsKey(item.Key))
                        {
                            propValues.Add(item.Key, item.Value);
                        }
                        else if (!this.DuplicateProperties.Contains(item.Key))
                        {
                            this.DuplicateProperties.Add(item.Key);
                        }
                    }
                }
            }
            return propValues;
        }

        /// <summary>
        /// Executes the object action trackers stored in the given actions array on the given destination. It returns the properties that were removed and the properties that were added while doing this to get a better understanding of the properties tree at the end of this step.
        /// </summary>
        /// <param name="destination">The properties tree to processes this on</param>
        /// <param name="actions">The actions to find and execute on the given destination</param>
        /// <param name="removedProperties">The properties that were removed after executing the object actions</param>
        /// <param name="newProperties">The properties that were added after executing the object actions</param>
        /// <exception cref="Exception">Throws exceptions if any of the objects defined to bind this action to were not found. 
        /// This essentially checks several aspects. 
        /// First it checks that the paths that were defined for the selected item and container are still correct. 
        /// Then it checks that the types that were being controlled were not modified somehow. Such as if an assembly was updated and such.
        /// Then it checks that the expected ObjectAction still exists on the selected property. Mainly this checks that the action name is right.</exception>
        private static void ExecuteObjectActions(DisplayPropertiesBase destination, ActionInfo[] actions, out Dictionary<string, DisplayPropertiesBase> removedProperties, out Dictionary<string, DisplayPropertiesBase> newProperties)
        {
            // Snapshots are taken before and after every action is run, keyed by display path.
            // Paths missing afterwards count as removed and paths that are new count as added.
            // Paths that repeat within one snapshot keep their first node.
            var fullPropsBeforeChanges = FlattenProperties(destination);
            for (int i = 0; i < actions.Length; ++i)
            {
                var actionInfo = actions[i];
                var foundProps = GetDisplayPropertiesFromPaths(destination, actionInfo.SelectedDisplayClassPath, actionInfo.ContainerDisplayClassPath);
                DisplayPropertiesBase selectedProp = null;
                DisplayPropertiesBase containerProp = null;
                if (foundProps.Any())
                {
                    // Results come back in no fixed order, so the path is compared to tell the
                    // selected item from the container. If both paths are equal, the first match
                    // is treated as the selected item.
                    if (foundProps[0].Item2 == actionInfo.SelectedDisplayClassPath)
                    {
                        selectedProp = foundProps[0].Item1;
                        containerProp = foundProps.Count == 2 ? foundProps[1].Item1 : null;
                    }
                    else
                    {
                        containerProp = foundProps[0].Item1;
                        selectedProp = foundProps.Count == 2 ? foundProps[1].Item1 : null;
                    }
                }
                var selectedPropertyType = selectedProp != null ? selectedProp.GetMacroStandardTypeName() : null;
                var containerPropertyType = containerProp != null ? containerProp.GetMacroStandardTypeName() : null;
                // The types are compared by their standard type name, assembly included, so a
                // changed class or assembly makes the replay fail instead of running an action
                // against the wrong object.
                if (actionInfo.SelectedPropertyType != selectedPropertyType)
                {
                    throw new Exception("The type for the selected property is now what was expected when trying to execute and object action." + Environment.NewLine
                        + "Path to selected property: " + actionInfo.SelectedDisplayClassPath + Environment.NewLine
                        + "Expected type: " + actionInfo.SelectedPropertyType + Environment.NewLine
                        + "Found type: " + selectedPropertyType);
                }
                if (actionInfo.ContainerPropertyType != containerPropertyType)
                {
                    throw new Exception("The type for the container property is now what was expected when trying to execute and object action." + Environment.NewLine
                        + "Path to container property: " + actionInfo.ContainerDisplayClassPath + Environment.NewLine
                        + "Expected type: " + actionInfo.ContainerPropertyType + Environment.NewLine
                        + "Found type: " + containerPropertyType);
                }
                
                // A selected path that was never found, with a recorded type that is also null,
                // passes the checks above, so it is reported here.
                if (selectedProp == null)
                {
                    throw new Exception("Unable to find the selected property set when trying to execute an object action." + Environment.NewLine
                        + "Path to selected property: " + actionInfo.SelectedDisplayClassPath + Environment.NewLine
                        + "Action looking for: " + actionInfo.ActionName);
                }
                var objAction = selectedProp.Actions.Cast<ObjectAction>().FirstOrDefault(a => a.Name == actionInfo.ActionName);
                if (objAction != null)
                {
                    // The trigger call passes null as the third argument, so only actions that
                    // need just the selected item and the container can be replayed.
                    objAction.TriggerEvent(selectedProp, containerProp, null);
                }
                else
                {
                    List<string> availableActions = new List<string>();
                    foreach (ObjectAction item in selectedProp.Actions)
                    {
                        availableActions.Add(item.Name);
                    }
                  
                    throw new Exception("Unable to find the necessary object action on the given property set." + Environment.NewLine
                        + "Selected property set: " + actionInfo.SelectedDisplayClassPath + Environment.NewLine
                        + "Action looking for: " + actionInfo.ActionName + Environment.NewLine
                        + "Available actions: " + string.Join(Environment.NewLine, availableActions));
                }
            }

            var fullPropsAfterChanges = FlattenProperties(destination);
            removedProperties = new Dictionary<string, DisplayPropertiesBase>();
            foreach (var removedProp in fullPropsBeforeChanges)
            {
                if (fullPropsAfterChanges.ContainsKey(removedProp.Key))
                {
                    fullPropsAfterChanges.Remove(removedProp.Key);
                }
                else
                {
                    removedProperties.Add(removedProp.Key, removedProp.Value);
                }
            }
            newProperties = new Dictionary<string, DisplayPropertiesBase>(fullPropsAfterChanges);
        }

        /// <summary>
        /// Determines which of the remaining persisted additions and removals should still be accounted for. 
        /// This is to make sure that what was still supposed to happen within an action group would still happen and anything from an already executed action group (Like a merge wouldn't still execute)
        /// </summary>
        /// <param name="removedProperties"></param>
        /// <param name="newProperties"></param>
        /// <param name="itemsToRemove"></param>
        /// <param name="itemsToAdd"></param>
        private void DetermineItemsStillToRemoveAndAdd(Dictionary<string, DisplayPropertiesBase> removedProperties, Dictionary<string, DisplayPropertiesBase> newProperties, out List<string> itemsToRemove, out List<string> itemsToAdd)
        {
            // Entries are "Type|Path". An entry is dropped when an action already removed or added
            // that path. The path is matched exactly, and only the first match is dropped.
            itemsToRemove = PersistedRemovals.ToList();
            itemsToAdd = PersistedAdditions.ToList();
            foreach (var item in removedProperties)
            {
                foreach (var remove in itemsToRemove)
                {
                    if (remove.Split('|')[1] == item.Key)
                    {
                        itemsToRemove.Remove(remove);
                        break;
                    }
                }
            }

            foreach (var item in newProperties)
            {
                foreach (var add in itemsToAdd)
                {
                    if (add.Split('|')[1] == item.Key)
                    {
                        // It's already exists in the props and is supposed to be added, so no need to do anything else
                        // Would happen when an action has occurred earlier to add this property
                        var newPropertyName = item.Key.Substring(item.Key.LastIndexOf('>') + 1).Trim();
                        var propertyType = item.Value.GetType().GetMacroStandardTypeName();
                        var propertyPath = item.Key.Substring(0, item.Key.LastIndexOf('>'));
                        // Remove any property modifications with the same name
                        var existingChangesForProperty = propertyModifications.Where(a => a.Value.Trim() == newPropertyName); // Find any properties with the same name
                        foreach (var existingItem in existingChangesForProperty)
                        {
                            // Check that it's the same property (not just a random one) by comparing the type and property path
                            var existingPath = existingItem.Key.GetPathAndTypeFromKey(out var existingType);
                            var existingPathToParent = existingPath.Substring(0, existingPath.LastIndexOf('>'));
                            if (existingType == propertyType && existingPathToParent == propertyPath)
                            {
                                propertyModifications.Remove(existingItem.Key);
                                break;
                            }
                        }

                        itemsToAdd.Remove(add);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adjusts how property modifications and add/remove is handled for scenarios where an element is being added and renamed. It changes properties that have the same name.
        /// </summary>
        /// <param name="itemsToRemove"></param>
        /// <param name="itemsToAdd"></param>
        /// <param name="destination"></param>
        private void HandleExistingPropertyNameChange(List<string> itemsToRemove, List<string> itemsToAdd, DisplayPropertiesBase destination)
        {
            if (itemsToAdd.Any() && itemsToRemove.Any())
            {
                foreach (var item in itemsToRemove)
                {
                    var remSplit = item.Split('|');
                    var remType = remSplit[0];
                    var remPath = remSplit[1];
                    for (int i = itemsToAdd.Count -1; i >= 0; i--)
                    {
                        var addSplit = itemsToAdd[i].Split('|');
                        var addType = addSplit[0];
                        var addPath = addSplit[1];
                        bool removedFromAdded = false;
                        // A removal and an addition of the same type under the same parent are
                        // read as one rename. The removed path is then renamed in place to the
                        // added name, instead of deleting one property and creating another.
                        if (remType == addType && remPath.Contains(">") && addPath.Contains(">"))
                        {
                            var remParentPath = remPath.Substring(0, remPath.LastIndexOf('>'));
                            var addParentPath = addPath.Substring(0, addPath.LastIndexOf('>'));
                            if (remParentPath == addParentPath)
                            {
                                var newPropertyName = addPath.Substring(addPath.LastIndexOf('>') + 1).Trim();
                                var existingChangesForProperty = propertyModifications.Where(a => a.Value.Trim() == newPropertyName); // Find any properties with the same name
                                foreach (var existingItem in existingChangesForProperty)
                                {
                                    // Check that it's the same property (not just a random one) by comparing the type and property path
                                    var existingPath = existingItem.Key.GetPathAndTypeFromKey(out var existingType);
                                    var existingPathToParent = existingPath.Substring(0, existingPath.LastIndexOf('>'));
                                    if (existingType == addType && existingPathToParent == addParentPath)
                                    {
                                        // The key is rewritten from the recorded path to the
                                        // removed path, so the lookup finds the descriptor on the
                                        // object that still exists.
                                        if (ChangePropertyClassName(destination, remPath, existingItem.Key.Replace(existingPath, remPath), existingItem.Value, null))
                                        {
                                            propertyModifications.Remove(existingItem.Key);
                                            itemsToAdd.RemoveAt(i);
                                            removedFromAdded = true;
                                            break;
                                        }
                                        else
                                        {
                                            throw new Exception("Unable to change the name of a property set." + Environment.NewLine 
                                                + "Property set to change: " + item + Environment.NewLine
                                                + "Name to change it to: " + newPropertyName);
                                        }
                                    }                                    
                                }
                            }
                        }
                        if (removedFromAdded)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adjusts how property modifications and add/remove is handled for scenarios where an element is being removed and added to a different parent and renamed. It changes properties that have the same name.
        /// </summary>
        /// <param name="itemsToAdd"></param>
        /// <param name="newProperties"></param>
        /// <param name="destination"></param>
        private void HandleNewlyCreatedPropertyNameChanges(List<string> itemsToAdd, Dictionary<string, DisplayPropertiesBase> newProperties, DisplayPropertiesBase destination)
        {
            if (itemsToAdd.Any() && newProperties.Any())
            {
                for (int i = itemsToAdd.Count -1; i >= 0; i--)
                {
                    var addSplit = itemsToAdd[i].Split('|');
                    var addType = addSplit[0];
                    var addPath = addSplit[1];
                    // An addition under a parent where an action has just created a property of
                    // the same type gets that new property renamed to the recorded name, unless a
                    // recorded change already targets the new path.
                    var addedParentFolder = addPath.Substring(0, addPath.LastIndexOf('>'));
                    foreach (var item in newProperties)
                    {
                        var newPropType = item.Value.GetType().GetMacroStandardTypeName();
                        var newPropPath = item.Key.Substring(0, item.Key.LastIndexOf('>'));
                        bool removedFromNew = false;
                        if (newPropType == addType && newPropPath == addedParentFolder)
                        {
                            // The parent path is matched as a substring, so nested or similarly
                            // named paths are included in this search as well.
                            var existingChanges = propertyModifications.Where(a => a.Key.Contains(addedParentFolder));
                            bool foundChange = false;
                            foreach (var existingChangeItem in existingChanges)
                            {
                                var existingPath = existingChangeItem.Key.GetPathAndTypeFromKey(out var existingType);
                                if (existingPath == item.Key)
                                {
                                    foundChange = true;
                                    break;
                                }
                            }
                            if (!foundChange)
                            {
                                var newPropertyName = addPath.Substring(addPath.LastIndexOf('>') + 1).Trim();
                                var existingChangesForProperty = propertyModifications.Where(a => a.Value.Trim() == newPropertyName); // Find any properties with the same name
                                foreach (var existingItem in existingChangesForProperty)
                                {
                                    // Check that it's the same property (not just a random one) by comparing the type and property path
                                    var existingPath = existingItem.Key.GetPathAndTypeFromKey(out var existingType);
                                    var existingPathToParent = existingPath.Substring(0, existingPath.LastIndexOf('>'));
                                    if (existingType == addType && existingPathToParent == addedParentFolder)
                                    {
                                        if (ChangePropertyClassName(destination, item.Key, existingItem.Key.Replace(existingPath, item.Key), existingItem.Value, null))
                                        {
                                            propertyModifications.Remove(existingItem.Key);
                                            itemsToAdd.RemoveAt(i);
                                            removedFromNew = true;
                                            break;
                                        }
                                        else
                                        {
                                            throw new Exception("Unable to change the name of a property set." + Environment.NewLine
                                                + "Property set to change: " + item.Key + Environment.NewLine
                                                + "Name to change it to: " + newPropertyName);
                                        }
                                    }
                                }
                            }
                        }
                        if (removedFromNew)
                        {
                            newProperties.Remove(item.Key);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the initial modifications on a set of properties
        /// </summary>
        /// <param name="destination">The properties to set</param>
        /// <returns>True if any modifications that were supposed to be made were made. This does not necessarily return true if no modifications were made.</returns>
        public bool SetPersistedProps(DisplayPropertiesBase destination)
        {
            bool ret = false;
            // The action and rename steps below remove entries from propertyModifications. The
            // finally block restores the saved copy, so a tracker can be replayed more than once.
            var backup = new Dictionary<string, string>(propertyModifications);
            try
            {
                // Recorded actions, for example merges, are replayed before any values are set, so
                // that the properties they create exist by the time their values are looked up.
                if (this.FileVersion > (int)SerializedFileVersion.BeforeActionsIncluded)
                {
                    ExecuteObjectActions(destination, ActionsToPerform, out var removedProperties, out var newProperties);
                    DetermineItemsStillToRemoveAndAdd(removedProperties, newProperties, out var itemsToRemove, out var itemsToAdd);
                    HandleExistingPropertyNameChange(itemsToRemove, itemsToAdd, destination);
                    HandleNewlyCreatedPropertyNameChanges(itemsToAdd, newProperties, destination);
                }

                // The scheme-selector entries are applied as a separate pass before the rest.
                // Picking a scheme can reset individual settings, so doing it second would undo
                // the recorded changes.
                if (propertyModifications.Keys.Any(a => a.Contains(schemeSelector)))
                {
                    // Display scheme selections are applied first, then the remaining settings, so the scheme doesn't overwrite the other changes
                    Dictionary<string, string> foundDefPropVals = new Dictionary<string, string>();
                    Dictionary<string, string> foundNonDefPropVals = new Dictionary<string, string>();
                    foreach (var item in propertyModifications)
                    {
                        if(item.Key.Contains(schemeSelector))
                        {
                            foundDefPropVals.Add(item.Key, item.Value);
                        }
                        else
                        {
                            foundNonDefPropVals.Add(item.Key, item.Value);
                        }
                    }

                    propertyModifications = foundDefPropVals;
                    ret = SetPersistedProps(destination, null);
                    propertyModifications = foundNonDefPropVals;
                    // The return value is true only if both passes succeed. In the single-pass
                    // branch below, ret is the result of that one apply.
                    ret &= SetPersistedProps(destination, null);
                }
                else
                {
                    ret = SetPersistedProps(destination, null);
                }
            }
            finally
            {
                propertyModifications = backup;
            }
            return ret;
        }

        /// <summary>
        /// Recursive helper function to find the property that needs to have its name changed since that is done via binding and is slightly more complicated to implement
        /// </summary>
        /// <param name="curProperties"></param>
        /// <param name="pathToFind"></param>
        /// <param name="propertyKey"></param>
        /// <param name="newValue"></param>
        /// <param name="currentPath"></param>
        /// <returns></returns>
        private bool ChangePropertyClassName(DisplayPropertiesBase curProperties, string pathToFind, string propertyKey, string newValue, string currentPath = null)
        {
            currentPath = curProperties.GetPathName(currentPath);
            if (currentPath == pathToFind)
            {
                foreach (PropertyDescriptor item in curProperties.GetProperties())
                {
                    var descriptorPropKey = GetPropertyName(item, currentPath, curProperties);
                    if (descriptorPropKey == propertyKey)
                    {
                        return ApplyChangesToSingleProperty(item, curProperties, newValue);
                    }
                }
            }
            else
            {
                var childProps = GetAllNecessaryProperties(curProperties);
                foreach (DisplayPropertiesBase childItem in childProps)
                {
                    if (ChangePropertyClassName(childItem, pathToFind, propertyKey, newValue, currentPath))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Recursive helper function to set the tracked properties.
        /// </summary>
        /// <param name="destination"></param>
        /// <param name="currentName"></param>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public bool SetPersistedProps(DisplayPropertiesBase destination, string currentName)
        {
            Dictionary<string, string> backup = null;
            bool isFirstLayer = false;
            // Only the outermost call takes a backup. The working dictionary is drained as entries
            // are applied, and the backup restores it on every exit path so that the tracker can
            // be replayed again.
            if (string.IsNullOrWhiteSpace(currentName))
            {
                isFirstLayer = true;
                backup = new Dictionary<string, string>(this.PropertyModifications);
            }

            currentName = destination.GetPathName(currentName);
            var foundChange = false;
            // Apply passes repeat until a pass sets nothing. Setting one property can make other
            // descriptors appear on the same object, and a fresh GetProperties snapshot on each
            // pass lets those be matched as well.
            while (ApplyPropertyChanges(new List<PropertyDescriptor>(destination.GetProperties().Cast<PropertyDescriptor>()), destination, currentName))
            {
                foundChange = true;
            }

            // Once any recorded value has landed on a node, it is marked Overridden, except when
            // its state is Normal or Custom.
            if (foundChange && destination.PropertyState != DisplayPropertiesState.Normal && destination.PropertyState != DisplayPropertiesState.Custom)
            {
                destination.PropertyState = DisplayPropertiesState.Overridden;
            }
            // Once every recorded entry has been applied, the walk stops early and the remaining
            // subtrees are not visited.
            if (!this.propertyModifications.Any())
            {
                if (backup != null)
                {
                    this.propertyModifications = new Dictionary<string, string>(backup);
                }
                return foundChange;
            }
            if (this.UseNestedProperties)
            {
                AddMissingNestedProperties(destination);
                var childProps = GetAllNecessaryProperties(destination);
                foreach (DisplayPropertiesBase child in childProps)
                {
                    foundChange |= SetPersistedProps(child, currentName);

                    if (!this.propertyModifications.Any())
                    {
                        if (backup != null)
                        {
                            this.propertyModifications = new Dictionary<string, string>(backup);
                        }
                        return foundChange;
                    }
                }
            }

            // At the top level, applying nothing at all is treated as a failure. This includes the
            // case where the recorded keys do not match any descriptor in the tree.
            if (!foundChange && isFirstLayer)
            {
                if (backup != null)
                {
                    this.propertyModifications = new Dictionary<string, string>(backup);
                }
                throw new Exception("Dictionary lookup failed to find any matching properties.");
            }

            if (backup != null)
            {
                // Any entries still left after the full walk could not be matched or converted.
                // Their keys are reported in the exception, after the dictionary has been
                // restored.
                if (this.propertyModifications.Any())
                {
                    var joinedKeys = string.Join(Environment.NewLine + Environment.NewLine, this.propertyModifications.Keys);
                    this.propertyModifications = new Dictionary<string, string>(backup);
                    throw new Exception("The following properties were not set: " + joinedKeys);
                }
                this.propertyModifications = new Dictionary<string, string>(backup);
            }
            return foundChange;
        }

        /// <summary>
        /// Applies the property changes for the given properties through setting them with the TypeConverter instead of the parse the values.
        /// </summary>
        /// <param name="propertiesToChange"></param>
        /// <param name="destination"></param>
        /// <param name="currentName"></param>
        /// <returns></returns>
        private bool ApplyPropertyChanges(IEnumerable<PropertyDescriptor> propertiesToChange, DisplayPropertiesBase destination, string currentName)
        {
            bool ret = false;
            foreach (var item in propertiesToChange)
            {
                var propertyName = GetPropertyName(item, currentName, destination);
                var prevPropertyName = GetPropertyName_Old(item);
                // The current key format is tried first, then the old "ComponentType.Name" format,
                // so recordings made before category and display name were added still apply.
                if (this.propertyModifications.TryGetValue(propertyName, out string valueToSet) || this.propertyModifications.TryGetValue(prevPropertyName, out valueToSet))
                {
                    try
                    {
                        if (ApplyChangesToSingleProperty(item, destination, valueToSet))
                        {
                            ret = true;
                            if (this.propertyModifications.ContainsKey(propertyName))
                            {
                                this.propertyModifications.Remove(propertyName);
                            }
                            else
                            {
                                this.propertyModifications.Remove(prevPropertyName);
                            }
                        }
                    }
                    catch (NotSupportedException)
                    {
                        // Values that can't be converted are skipped
                    }
                    if (!this.propertyModifications.Any())
                    {
                        // No reason to continue since we've already gotten all the changes we care about here
                        return ret;
                    }
                }
            }
            return ret;
        }

        private bool ApplyChangesToSingleProperty(PropertyDescriptor descriptor, DisplayPropertiesBase destination, string valueToSet)
        {
            bool ret = false;
            var testValue = descriptor.GetValue(destination);
            // When the descriptor has no converter, the current value is used to find one. A null
            // current value would throw here.
            var converter = descriptor.Converter ?? TypeDescriptor.GetConverter(testValue.GetType());
            MockedTypeDescriptorContext mocked = new MockedTypeDescriptorContext(destination, descriptor);
            if (converter != null && converter.CanConvertFrom(mocked, typeof(string)))
            {
                // Conversion uses the current culture, matching GetProperties. A recording made
                // under one culture may fail to parse under another.
                var convertedValue = converter.ConvertFrom(mocked, System.Globalization.CultureInfo.CurrentCulture, valueToSet);
                descriptor.SetValue(destination, convertedValue);
                var afterTestValue = descriptor.GetValue(destination);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Adds any missing nested properties, which avoids and exception being thrown later when the types don't match - Note the sub props don't get recreated until next save, refresh, and such however
        /// </summary>
        /// <param name="rootDispBase"></param>
        private void AddMissingNestedProperties(DisplayPropertiesBase rootDispBase)
        {
            if (this.FileVersion > (int)SerializedFileVersion.BeforeAssemblyInclusion)
            {
                foreach (var key in propertyModifications.Keys)
                {
                    // Keys split on '|' into [descriptor part, type name, " : path"], so this only
                    // works for keys written by GetPropertyName at a version after
                    // BeforeAssemblyInclusion. An older key has no second part and would throw on
                    // index 1.
                    var keyParts = key.Split('|');
                    var neededType = Type.GetType(keyParts[1]);
                    var typePath = keyParts[2].Split(':');
                    // The last "->" segment is the child's own name and the one before it is its
                    // parent. A child is created only when its parent is this node and no child
                    // with that name and exact type exists yet.
                    var tree = typePath[typePath.Length - 1].Trim().Split(new string[] { "->" }, StringSplitOptions.RemoveEmptyEntries);
                    if (tree.Length >= 2 && tree[tree.Length - 2] == rootDispBase.DisplayPropertyName && !rootDispBase.Any(a => a.DisplayPropertyName == tree[tree.Length - 1] && a.GetType() == neededType))
                    {
                        try
                        {
                            // The new child comes from the parameterless constructor, so it starts
                            // with default values. The recursion in SetPersistedProps then applies
                            // the recorded values to it, because AddMissingNestedProperties runs
                            // before the children are enumerated.
                            rootDispBase.Add(Activator.CreateInstance(neededType) as IDisplayProperties);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Failed to create an instance of the " + neededType.Name + " class as a child of " + rootDispBase.DisplayPropertyName, ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets all the properties that can be cast to DisplayPropertiesBase off of the given IDisplayProperties item
        /// </summary>
        /// <param name="rootProps">The IDisplayProperties to find properties off of</param>
        /// <returns>An IEnumerable containing all the found DisplayPropertiesBase items</returns>
        internal static IEnumerable<DisplayPropertiesBase> GetAllNecessaryProperties(IDisplayProperties rootProps)
        {
            // Nested MergedDisplayPropertiesContainer children are skipped in both branches.
            // Anything under them is never tracked or replayed.
            if (rootProps is MergedDisplayPropertiesContainer mergedCont)
            {
                foreach (var child in mergedCont.MergedProperties.Where(a => a is IDisplayProperties))
                {
                    if (child is MergedDisplayPropertiesContainer)
                    {
                        continue;
                    }
                    if (child is DisplayPropertiesBase dispChild)
                    {
                        yield return dispChild;
                    }
                }
            }
            else if (rootProps is DisplayPropertiesBase base2)
            {
                foreach (var child in base2)
                {
                    if (child is MergedDisplayPropertiesContainer)
                    {
                        continue;
                    }
                    if (child is DisplayPropertiesBase dispChild)
                    {
                        yield return dispChild;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the name for the given property descriptor that can later be used to find the correct descriptor when setting the value.
        /// </summary>
        /// <param name="descriptor"></param>
        /// <param name="currentName"></param>
        /// <param name="properties"></param>
        /// <returns></returns>
        private string GetPropertyName(PropertyDescriptor descriptor, string currentName, DisplayPropertiesBase properties)
        {
            // Key format: "Category,DisplayName: ComponentType.Name", then "|TypeName|" from the
            // assembly-inclusion version on, then " : component" for composite descriptors, then "
            // : path" when nested. For example "Colors,Fill: Ns.Props.Fill|T, Asm, V| :
            // Mod->Settings". Changing this format breaks lookup of every recorded key, because
            // replay rebuilds keys with this method and compares them for exact equality.
            string propertyName = $"{descriptor.Category.Trim()},{descriptor.DisplayName.Trim()}: {descriptor.ComponentType}.{descriptor.Name}";
            if (this.FileVersion > (int)SerializedFileVersion.BeforeAssemblyInclusion)
            {
                propertyName += "|" + properties.GetMacroStandardTypeName() + "|";
            }
            if (descriptor is CompositePropertyDescriptor compositePropertyDescriptor)
            {
                propertyName += " : " + compositePropertyDescriptor.Component?.DisplayPropertyName;
            }
            if (UseNestedProperties)
            {
                propertyName += " : " + currentName;
            }

            return propertyName;
        }

        /// <summary>
        /// Gets the name for the given property descriptor that can later be used to find the correct descriptor when setting the value - This is the old format that didn't include the category or display name for the property
        /// </summary>
        /// <param name="descriptor"></param>
        /// <returns></returns>
        private string GetPropertyName_Old(PropertyDescriptor descriptor)
        {
            string propertyName = $"{descriptor.ComponentType}.{descriptor.Name}";
            if (descriptor is CompositePropertyDescriptor compositePropertyDescriptor)
            {
                propertyName += " : " + compositePropertyDescriptor.Component?.DisplayPropertyName;
            }
            return propertyName;
        }

        /// <summary>
        /// Gets the display name for the given property changes
        /// </summary>
        /// <param name="kvp"></param>
        /// <returns></returns>
        private string GetPropertyDisplayName(KeyValuePair<string, string> kvp)
        {
            var key = kvp.Key;
            var indexOfColonBefore = key.IndexOf(',');
            var columnAfter = key.IndexOf(':');
            // The name lies between the comma (if any) and the colon. A key without a colon is
            // used whole.
            var propName = columnAfter > indexOfColonBefore ? key.Substring(indexOfColonBefore + 1, columnAfter - indexOfColonBefore - 1).Trim() : key;
            var valueChanged = kvp.Value;
            // The length test counts the property name and value, so long labels produce the
            // generic label.
            if (propName.Length + valueChanged.Length > 18)
            {
                return "Change Property";
            }
            else
            {
                return "Change " + propName + " to " + valueChanged;
            }
        }

        public string DisplayName
        {
            get
            {
                if (PropertyModifications?.Count == 1)
                {
                    return GetPropertyDisplayName(PropertyModifications.First());
                }
                return "Change Properties";
            }
        }
    }
}
