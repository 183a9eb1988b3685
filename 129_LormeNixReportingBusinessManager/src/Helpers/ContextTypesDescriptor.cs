using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// Provides support to define and report the supported, selected
    /// and selectable context types for reports and configurations.
    /// </summary>
    public class ContextTypesDescriptor
    {
        public const string RootXmlTab = "ContextTypes";
        private const string _supportedTypesTag = "SupportedTypes";
        private const string _parentTypesTag = "ParentTypes";
        private const string _selectableTypesTag = "SelectableTypes";
        private const string _selectedTypesTag = "SelectedTypes";
        private const string _contextTypeTag = "ContextType";

        private List<DataContextType> _supportedContextTypes;
        private List<DataContextType> _parentSelectedContextTypes;
        private List<DataContextType> _selectedContextTypes;
        private List<DataContextType> _selectableContextTypes;

        /// <summary>
        /// Built lazily and shared by all instances; callers only ever get a read-only view of it.
        /// </summary>
        private static List<DataContextType> _minimumSupportedContextTypes;

        /// <summary>
        /// Gets or sets the selected context types.
        /// </summary>
        public List<DataContextType> SelectedContextTypes 
        { 
            get
            {
                return _selectedContextTypes;
            }

            set
            {
                // Assigns the caller's list reference as it is; the selected list is not checked
                // against the supported types here.
                if (_selectedContextTypes != value)
                {
                    _selectedContextTypes = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the supported context types.
        /// </summary>
        public List<DataContextType> SupportedContextTypes 
        {
            get
            {
                return _supportedContextTypes;
            }

            set
            {
                // Only a different list reference triggers normalization; changing the current
                // list in place bypasses it.
                if (_supportedContextTypes != value)
                {
                    // Set the new supported context types
                    _supportedContextTypes = value;

                    // Complete and check the context types
                    CompleteSupportedTypes();
                    // Runs after CompleteSupportedTypes, so clsOutputScheme is already present
                    // when the other lists are checked.
                    CheckSelectedContextTypes();
                }
            }
        }

        /// <summary>
        /// Gets or sets the selectable context types.
        /// </summary>
        public List<DataContextType> SelectableContextTypes 
        { 
            get
            {
                return _selectableContextTypes;
            }

            set
            {
                if (_selectableContextTypes != value)
                {
                    _selectableContextTypes = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the parent selected context types.
        /// Intended to be used only for reporting.
        /// </summary>
        public List<DataContextType> ParentSelectedContextTypes 
        { 
            get
            {
                return _parentSelectedContextTypes;
            }

            set
            {
                if (_parentSelectedContextTypes != value)
                {
                    _parentSelectedContextTypes = value;
                }
            }
        }

        /// <summary>
        /// Gets the default supported context type list.
        /// </summary>
        /// <value>
        /// The minimum supported context types.
        /// </value>
        public static ReadOnlyCollection<DataContextType> MinimumSupportedContextTypes
        {
            get
            {
                // Lazy creation without a lock: concurrent first calls may build separate lists,
                // but each one holds the same single entry.
                if (_minimumSupportedContextTypes == null)
                {
                    _minimumSupportedContextTypes = new List<DataContextType>(1);
                    _minimumSupportedContextTypes.Add(DataContextType.None);
                }

                // Returns a read-only wrapper, so callers cannot change the shared default.
                return _minimumSupportedContextTypes.AsReadOnly();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextTypesDescriptor" /> class.
        /// </summary>
        /// <param name="supportedTypes">The supported types.</param>
        /// <param name="selectedTypes">The selected types.</param>
        public ContextTypesDescriptor(List<DataContextType> supportedTypes, string selectedTypes) : this(supportedTypes, DataContextHelper.DefineAllowedContextTypes(selectedTypes))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextTypesDescriptor" /> class.
        /// </summary>
        /// <param name="supportedTypes">The supported types.</param>
        /// <param name="selectedTypes">The selected types.</param>
        public ContextTypesDescriptor(List<DataContextType> supportedTypes, IList<DataContextType> selectedTypes)
        {
            _supportedContextTypes = new List<DataContextType>();
            _parentSelectedContextTypes = new List<DataContextType>();
            _selectableContextTypes = new List<DataContextType>();
            // Copies the selected types, so later changes to the caller's list do not affect this
            // instance; a null list here throws.
            _selectedContextTypes = new List<DataContextType>(selectedTypes);

            // Keeps the caller's list by reference, and CompleteSupportedTypes may then insert
            // clsOutputScheme into that same list.
            _supportedContextTypes = supportedTypes;
            // Unlike the SupportedContextTypes setter, the constructor does not prune the selected
            // types against the supported ones.
            CompleteSupportedTypes();
        }

        /// <summary>
        /// Determines if this context type descriptor has context types supported.
        /// True if it has actual context types defined, false if the default supported context type is defined
        /// on the supported types or if the defined support of context types is null or empty.
        /// </summary>
        /// <returns></returns>
        public bool HasSupportedTypesDefined()
        {
            if(_supportedContextTypes != null && _supportedContextTypes.Count > 0)
            {
                // A list holding only clsOutputScheme counts as the default, not an explicit
                // definition; for example, [clsOutputScheme] gives false and [clsOutputScheme, X]
                // gives true.
                if(_supportedContextTypes.Count == 1 && _supportedContextTypes[0] == DataContextType.None)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Serializes this configuration to xml.
        /// </summary>
        /// <param name="writer"></param>
        public void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement(RootXmlTab);

            // An empty list writes no element, so FromXml leaves that list empty when reading it
            // back.
            SerializeContextTypes(writer, _supportedTypesTag, _supportedContextTypes);
            SerializeContextTypes(writer, _parentTypesTag, _parentSelectedContextTypes);
            SerializeContextTypes(writer, _selectedTypesTag, _selectedContextTypes);
            SerializeContextTypes(writer, _selectableTypesTag, _selectableContextTypes);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Deserializes this configuration from xml.
        /// </summary>
        /// <param name="reader"></param>
        public void FromXml(XmlReader reader)
        {
            // The lists are cleared in place, so any list reference a caller holds is emptied too;
            // FromXml does not re-run CompleteSupportedTypes.
            _supportedContextTypes.Clear();
            _parentSelectedContextTypes.Clear();
            _selectableContextTypes.Clear();
            _selectedContextTypes.Clear();

            // Assumes the reader is positioned on the root element; the first end tag at this
            // level ends the loop.
            while (reader.Read())
            {
                // Exit when hit end tag.
                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }

                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.LocalName)
                    {
                        // The switch labels use the same constants as ToXml, so the tag names must
                        // stay matched for the XML to read back.
                        case _supportedTypesTag:
                            DeserializeContextTypes(reader, _supportedContextTypes);
                            break;
                        case _parentTypesTag:
                            DeserializeContextTypes(reader, _parentSelectedContextTypes);
                            break;
                        case _selectableTypesTag:
                            DeserializeContextTypes(reader, _selectableContextTypes);
                            break;
                        case _selectedTypesTag:
                            DeserializeContextTypes(reader, _selectedContextTypes);
                            break;
                        default :
                            // Skipping this complex element.
                            XmlHelper.SkipXmlElement(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Analyses that the contained context types are valid and makes the necessary changes to
        /// them in order to correct possible errors.
        /// </summary>
        private void CompleteSupportedTypes()
        {
            // A null list is replaced with a new copy of the minimum set, never with the shared
            // list itself.
            if (_supportedContextTypes == null)
            {
                // Get the minimum context type support for the application.
                this._supportedContextTypes = new List<DataContextType>(MinimumSupportedContextTypes);
            }
            else
            {
                // Append the default OutputScheme context only if not defined in configuration.
                if (!_supportedContextTypes.Contains(DataContextType.None))
                {
                    // clsOutputScheme is always placed first, so the supported list always
                    // contains it after this runs.
                    _supportedContextTypes.Insert(0, DataContextType.None);
                }
            }
        }

        /// <summary>
        /// Checks if the selected or selectable list is a subset of the supported context types.
        /// If not clears it.
        /// </summary>
        private void CheckSelectedContextTypes()
        {
            // Checks that the selected context types belong to the supported context types.
            if (_selectedContextTypes != null)
            {
                // Stops at the first unsupported entry and clears the whole list, instead of
                // removing only that entry.
                foreach (DataContextType selectedType in _selectedContextTypes)
                {
                    if (!_supportedContextTypes.Contains(selectedType))
                    {
                        // Clear the list if a different context is selected that it's not supported
                        // this could happen when a process is teste against a different client scheme.
                        _selectedContextTypes.Clear();
                        break;
                    }
                }
            }

            if (_selectableContextTypes != null)
            {
                foreach (DataContextType selectedType in _selectableContextTypes)
                {
                    if (!_supportedContextTypes.Contains(selectedType))
                    {
                        // Clear the list if a different context is selected that it's not supported
                        // this could happen when a process is tested against a different client scheme.
                        _selectableContextTypes.Clear();
                        break;
                    }
                }
            }

            if (_parentSelectedContextTypes != null)
            {
                foreach (DataContextType parentType in _parentSelectedContextTypes)
                {
                    if (!_supportedContextTypes.Contains(parentType))
                    {
                        // Clear the list if a different context is selected that it's not supported
                        // this could happen when a process is teste against a different client scheme.
                        _parentSelectedContextTypes.Clear();
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Helper method to serialize a list of context types to a provided tag.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="id">The id.</param>
        /// <param name="contextTypes">The context types.</param>
        private static void SerializeContextTypes(XmlWriter writer, string id, IList<DataContextType> contextTypes)
        {
            // A null list here would throw; empty lists produce no element at all.
            if (contextTypes.Count > 0)
            {
                XmlHelper.WriteValueCollection(writer, id, _contextTypeTag, contextTypes);
            }
        }

        /// <summary>
        /// Helper method to recover a collection of context type serialized using
        /// SerializeContextTypes method. Values in the reader that cannot be
        /// converted to DataContextType enum represention are ignored.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="contextTypes">context type collection will hold the resulting context types.</param>
        private static void DeserializeContextTypes(XmlReader reader, List<DataContextType> contextTypes)
        {
            List<String> types = XmlHelper.ReadStringCollection(reader);
            foreach (String item in types)
            {
                DataContextType contextType;
                // Names that do not match an enum value are dropped without any error, so unknown
                // types disappear on load.
                if (Enum.TryParse(item, out contextType))
                {
                    contextTypes.Add(contextType);
                }
            }
        }

        /// <summary>
        /// Checks if the specified context type is selectable in the given descriptor.
        /// Uses the selectable context type list or the selected or supported context types when available,
        /// else it will use the minimum support.
        /// This method is designed to provide a third option to selected, to avoid changing the
        /// context on user to define a left to right order of exploration and apply each task
        /// in the order it was defined on the outputscheme. Unselectable context type uses the default
        /// uses the default value when it is available and the process cannot start from the
        /// supported context types.
        /// </summary>
        /// <param name="descriptor">context types descriptor to check.</param>
        /// <param name="contextType">The context type.</param>
        /// <returns></returns>
        public static bool IsContextTypeSelectable(ContextTypesDescriptor descriptor, DataContextType contextType)
        {
            // The first non-empty list wins, in this order: selected, then selectable, then
            // supported, then the minimum set.
            IList<DataContextType> contextTypes = MinimumSupportedContextTypes;
            if (descriptor != null)
            {
                if (descriptor.SelectedContextTypes != null && descriptor.SelectedContextTypes.Count > 0)
                {
                    contextTypes = descriptor.SelectedContextTypes;
                }
                else if (descriptor.SelectableContextTypes != null && descriptor.SelectableContextTypes.Count > 0)
                {
                    contextTypes = descriptor.SelectableContextTypes;
                }
                else if (descriptor.SupportedContextTypes != null && descriptor.SupportedContextTypes.Count > 0)
                {
                    contextTypes = descriptor.SupportedContextTypes;
                }
            }

            // With a null descriptor or all lists empty, only clsOutputScheme is selectable.
            return contextTypes.Contains(contextType);
        }

        /// <summary>
        /// Checks if the specified context type is available in the supported list or
        /// if supported is null checks if they match the minimum support.
        /// </summary>
        /// <param name="descriptor">context types descriptor to check.</param>
        /// <param name="contextType">The context type.</param>
        /// <returns></returns>
        public static bool IsContextTypeSupported(ContextTypesDescriptor descriptor, DataContextType contextType)
        {
            IList<DataContextType> contextTypes = null;
            if (descriptor != null)
            {
                // A descriptor always has a non-null supported list after construction, so the
                // minimum set is used only when the descriptor itself is null.
                contextTypes = descriptor.SupportedContextTypes;
            }
            else
            {
                contextTypes = MinimumSupportedContextTypes;
            }
            return contextTypes.Contains(contextType);
        }

    }
}
