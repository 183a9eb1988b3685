using System;
using System.Collections.Generic;
using System.ComponentModel;
using LormeNix.Reporting.FrameImageHelper.PropertyManagement;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.FrameImage;
using System.Windows.Controls;
using System.Windows;
using System.Collections.ObjectModel;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    /// <summary>
    /// Wraps a cascading property set as grid items grouped by category, sorted by priority and
    /// then name, and writes edits back only when SaveChanges is called.
    /// </summary>
    public class PropertySetAdapter
    {
        #region Events

        /// <summary>
        /// Raised when a value changes, or when an item is switched between inherited and
        /// overridden.
        /// </summary>
        public delegate void PropertyValueChangedHandler(object sender, PropertyValueChangedEventArgs e);

        public event PropertyValueChangedHandler PropertyValueChanged;

        #endregion

        #region Classes

        /// <summary>
        /// Delegate selector to provide appropriate templates for the property definition associated with the <see cref="BasicPropertyGridItem"/>.
        /// </summary>
        private class PropertyTemplateSelector : DataTemplateSelector
        {
            #region Constructors

            /// <summary>
            /// Construct the selector.
            /// </summary>
            public PropertyTemplateSelector()
            {
            }

            #endregion

            #region Functions

            /// <summary>
            /// Select the data template to use for the specified item.
            /// </summary>
            /// <param name="item">
            /// The data object for which to select a template.
            /// </param>
            /// <param name="container">
            /// The data-bound object.
            /// </param>
            /// <returns>
            /// A DataTemplate or null, depending on whether a template can be found.
            /// </returns>
            public override DataTemplate SelectTemplate(object item, DependencyObject container)
            {
                // Assumes the container is a FrameworkElement whenever the item is a property
                // item; any other container would throw here.
                FrameworkElement elemFramework = container as FrameworkElement;
                BasicPropertyGridPropertyItem itemGridProperty = item as BasicPropertyGridPropertyItem;
                if (itemGridProperty != null)
                {
                    // Definition checks run from most specific to least, and any unmatched
                    // definition type gets the string editor.
                    BaseProperty baseProperty = itemGridProperty.PropertyData as BaseProperty;
                    if (baseProperty != null)
                    {
                        PropertyDefinition baseDefinition = baseProperty.Definition;
                        if (baseDefinition is BoolPropertyDefinition)
                        {
                            return elemFramework.TryFindResource(DesignerKeys.BasicBoolPropertyEditorTemplateKey) as DataTemplate;
                        }
                        else if (baseDefinition is EntityPropertyDefinition)
                        {
                            return elemFramework.TryFindResource(DesignerKeys.BasicEntityPropertyEditorTemplateKey) as DataTemplate;
                        }
                        else if (baseDefinition is EnumPropertyDefinition)
                        {
                            return elemFramework.TryFindResource(DesignerKeys.BasicEnumPropertyEditorTemplateKey) as DataTemplate;
                        }
                        else if (baseDefinition is SizePropertyDefinition)
                        {
                            return elemFramework.TryFindResource(DesignerKeys.BasicSizePropertyEditorTemplateKey) as DataTemplate;
                        }
                        else if (baseDefinition is IntegerPropertyDefinition)
                        {
                            return elemFramework.TryFindResource(DesignerKeys.BasicIntPropertyEditorTemplateKey) as DataTemplate;
                        }
                        else if (baseDefinition is DoublePropertyDefinition)
                        {
                            return elemFramework.TryFindResource(DesignerKeys.BasicDoublePropertyEditorTemplateKey) as DataTemplate;
                        }
                        else
                        {
                            // Treat this as a string.
                            return elemFramework.TryFindResource(DesignerKeys.BasicStringPropertyEditorTemplateKey) as DataTemplate;
                        }
                    }
                }

                // Fall back.
                return base.SelectTemplate(item, container);
            }

            #endregion
        }

        /// <summary>
        /// Comparer class used for sorting collections of <see cref="BasicPropertyGridItem"/>.
        /// </summary>
        private class BasicPropertyGridItemComparer : IComparer<BasicPropertyGridItem>
        {
            #region Fields

            /// <summary>
            /// Singleton instnace of the comparer.
            /// </summary>
            public static readonly BasicPropertyGridItemComparer Instance = new BasicPropertyGridItemComparer();

            #endregion

            #region Constructors

            public BasicPropertyGridItemComparer()
            {
            }

            #endregion

            #region Functions

            /// <summary>
            /// Compare on priority of the underlying property definition, falling back to displayname.
            /// </summary>
            /// <param name="lhs">
            /// The left hand assertion value of the comparison.
            /// </param>
            /// <param name="rhs">
            /// The right hand assertion value of the comparison.
            /// </param>
            /// <returns>
            /// A negative value if the lhs is less than rhs, a positive value if the lhs is greater than rhs, or zero if the
            /// lhs is equal to the rhs.
            /// </returns>
            public int Compare(BasicPropertyGridItem lhs, BasicPropertyGridItem rhs)
            {
                // Both items must be property items whose data is a BaseProperty; category items
                // or other data would throw here. Only property items are sorted in the
                // constructor.
                BaseProperty lhsData = (lhs as BasicPropertyGridPropertyItem).PropertyData as BaseProperty;
                BaseProperty rhsData = (rhs as BasicPropertyGridPropertyItem).PropertyData as BaseProperty;
                // Priorities are reduced to -1 or 1 rather than returned as a raw difference. Ties
                // fall back to a case-insensitive display name order, so equal priorities 5 and 5
                // with names "b" and "A" put "A" first.
                int diff = lhsData.Definition.Priority - rhsData.Definition.Priority;
                if (diff != 0)
                {
                    if (diff >= 0)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
                return String.Compare(lhs.DisplayName, rhs.DisplayName, true);
            }

            #endregion
        }

        /// <summary>
        /// Comparer class used for sorting strings using a prioritisation collection.
        /// </summary>
        private class PrioritisedStringComparer : IComparer<string>
        {
            #region Private Member Variables

            private IDictionary<string, int> _priorities;

            #endregion

            #region Constructors

            public PrioritisedStringComparer(IDictionary<string, int> categoryPriorities)
            {
                _priorities = categoryPriorities;
            }

            #endregion

            #region Private Functions

            /// <summary>
            /// An empty or null category ranks below every configured priority, so it comes first.
            /// Unknown categories rank above every priority, so they come last.
            /// </summary>
            private int GetPriority(string value)
            {
                if (String.IsNullOrEmpty(value))
                {
                    // Special case to always show uncategorised properties first.
                    return Int32.MinValue;
                }
                else
                {
                    int result;
                    if (_priorities.TryGetValue(value, out result))
                    {
                        return result;
                    }
                    // Unconfigured categories created conditionally too sort last by default.
                    return Int32.MaxValue;
                }
            }

            #endregion

            #region Functions

            /// <summary>
            /// Compare two property category names.
            /// </summary>
            /// <param name="lhs">
            /// The left hand assertion value of the comparison.
            /// </param>
            /// <param name="rhs">
            /// The right hand assertion value of the comparison.
            /// </param>
            /// <returns>
            /// A negative value if the lhs is less than rhs, a positive value if the lhs is greater than rhs, or zero if the
            /// lhs is equal to the rhs.
            /// </returns>
            public int Compare(string lhs, string rhs)
            {
                // Equal priorities include two unconfigured categories, which then sort
                // alphabetically ignoring case.
                int lhsPriority = GetPriority(lhs);
                int rhsPriority = GetPriority(rhs);
                if (lhsPriority == rhsPriority)
                {
                    // Default sort order for items with equal priority.
                    return String.Compare(lhs, rhs, true);
                }
                else if (lhsPriority >= rhsPriority)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }

            #endregion
        }

        /// <summary>
        /// Representation of an entity property in the grid.
        /// </summary>
        private class EntityPropertyGridItem : BasicPropertyGridPropertyItem
        {
            #region Private Member Variables

            private List<NamedSelectFromValue> _nameValuePairs;

            #endregion

            #region Constructors

            /// <summary>
            /// Construct the entity property item.
            /// </summary>
            /// <param name="propertyDefinition">
            /// The entity property definition.
            /// </param>
            /// <param name="database">
            /// The settings database containing the entities.
            /// </param>
            public EntityPropertyGridItem(EntityPropertyDefinition propertyDefinition, ISettingsDatabase database)
                : base(propertyDefinition.DisplayName, propertyDefinition.Description)
            {
                // Entities are keyed by upper-case display name, so the list comes out sorted
                // case-insensitively. When two entities share a name, only the last one kept.
                SortedDictionary<string, NamedSelectFromValue> nameValuePairs = new SortedDictionary<string, NamedSelectFromValue>();
                foreach (SettingEntity entity in database.GetAllEntities(propertyDefinition.EntityType))
                {
                    NamedSelectFromValue nameValuePair = new NamedSelectFromValue(entity.DisplayName, entity.Id);
                    nameValuePairs[entity.DisplayName.ToUpperInvariant()] = nameValuePair;
                }
                _nameValuePairs = new List<NamedSelectFromValue>(nameValuePairs.Count + 1);
                // A blank first entry with a null id lets the user clear the selection.
                _nameValuePairs.Add(new NamedSelectFromValue(String.Empty, null));
                _nameValuePairs.AddRange(nameValuePairs.Values);
            }

            #endregion

            #region Properties

            /// <summary>
            /// Collection of potential properties. 
            /// </summary>
            public ICollection<NamedSelectFromValue> Values
            {
                get { return _nameValuePairs; }
            }

            /// <summary>
            /// Selected entity property identifier.
            /// </summary>
            public object SelectedEntityId
            {
                get
                {
                    EntityProperty property = PropertyData as EntityProperty;
                    if (property == null)
                    {
                        return null;
                    }
                    return property.Value;
                }
                set
                {
                    EntityProperty property = PropertyData as EntityProperty;
                    if (property != null)
                    {
                        // The value is cast to Guid?, so the editor must bind ids of that type. A
                        // non-Guid value throws InvalidCastException.
                        Guid? newValue = (Guid?)value;
                        if (property.Value != newValue)
                        {
                            property.Value = newValue;
                            OnPropertyChanged("SelectedEntityId");
                        }
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Representation of an enumerated property in the grid.
        /// </summary>
        /// <seealso cref="PropertySetAdapter.BasicPropertyGridPropertyItem"/>
        private class EnumPropertyGridItem : BasicPropertyGridPropertyItem
        {
            #region Constructors

            /// <summary>
            /// Construsct the property item.
            /// </summary>
            /// <param name="propertyDefinition">
            /// The enumerated property being represented.
            /// </param>
            public EnumPropertyGridItem(EnumPropertyDefinition propertyDefinition)
                : base(propertyDefinition.DisplayName, propertyDefinition.Description)
            {
                // The choices are computed once per item, with suppressed enum values left out.
                _nameValuePairs = PropertyHelper.GetDisplayEnumValues(propertyDefinition.EnumerationType, propertyDefinition.SuppressedValues);
            }

            #endregion

            #region Properties

            private NamedSelectFromValue[] _nameValuePairs;
            /// <summary>
            /// Collection of potential enumerated values.
            /// </summary>
            public IEnumerable<NamedSelectFromValue> Values
            {
                get { return _nameValuePairs; }
            }

            #endregion
        }

        #endregion

        #region Private Member Variables

        private CascadingPropertySet _sourcePropertySet;
        private List<BasicPropertyGridItem> _propertyGridItems;
        private SortedDictionary<string, int> _categoryPriorities;
        private SortedDictionary<string, List<BasicPropertyGridItem>> _propertiesByCategory;

        private static readonly PropertyTemplateSelector _selectorInstance = new PropertyTemplateSelector();

        #endregion

        #region Properties

        /// <summary>
        /// Inheritance only means something when a base set exists. Without one, items are never
        /// marked inherited and SaveChanges ignores IsInherited.
        /// </summary>
        public bool CanInheritValues
        {
            get { return _sourcePropertySet.BaseSet != null; }
        }

        /// <summary>
        /// Collection of <see cref="BasicPropertyGridItem"/> defining the properties available for editing, with item type 
        /// directly corresponding to the Definition type.
        /// </summary>
        public ICollection<BasicPropertyGridItem> PropertyGridItems
        {
            get
            {
                // The flattened list is built lazily and cached. SetCategoryPriority clears the
                // cache so the next read rebuilds it with the new order.
                if (_propertyGridItems == null)
                {
                    _propertyGridItems = new List<BasicPropertyGridItem>();
                    List<string> sortedCategories = new List<string>(_propertiesByCategory.Keys);
                    // With no priorities set, the SortedDictionary key order is used, which is
                    // ordinal. The prioritised comparer ignores case instead.
                    if (_categoryPriorities.Count > 0)
                    {
                        PrioritisedStringComparer comparer = new PrioritisedStringComparer(_categoryPriorities);
                        sortedCategories.Sort(comparer);
                    }
                    foreach (string categoryName in sortedCategories)
                    {
                        List<BasicPropertyGridItem> sortedProperties = _propertiesByCategory[categoryName];
                        // The uncategorised group gets no header row. Other groups get one header,
                        // named from the first property's DisplayCategory rather than the grouping
                        // key.
                        if (!String.IsNullOrEmpty(categoryName))
                        {
                            foreach (BasicPropertyGridItem gridItem in sortedProperties)
                            {
                                BasicPropertyGridPropertyItem gridProperty = gridItem as BasicPropertyGridPropertyItem;
                                if (gridProperty != null)
                                {
                                    BaseProperty property = gridProperty.PropertyData as BaseProperty;
                                    if (property != null)
                                    {
                                        // Categories are very much group properties, providing a marker for usage in keyed in trees.
                                        string displayCategory = property.Definition.DisplayCategory;
                                        _propertyGridItems.Add(new BasicPropertyGridCategoryItem(displayCategory, String.Empty));
                                        break;
                                    }
                                }
                            }
                        }
                        _propertyGridItems.AddRange(sortedProperties);
                    }
                }
                return _propertyGridItems;
            }
        }

        /// <summary>
        /// Property template selector for styling.
        /// </summary>
        public DataTemplateSelector TemplateSelector
        {
            get { return _selectorInstance; }
        }

        #endregion

        #region Constructors

        public PropertySetAdapter(CascadingPropertySet propertySet, ISettingsDatabase settings)
        {
            _sourcePropertySet = propertySet;
            _categoryPriorities = new SortedDictionary<string, int>();
            _propertiesByCategory = new SortedDictionary<string, List<BasicPropertyGridItem>>();

            // A property with no local value is shown as inherited only when a base set exists.
            // Otherwise it is an empty local value.
            bool inheritable = this.CanInheritValues;
            BaseProperty property = null;
            foreach (PropertyDefinition definition in _sourcePropertySet.Definitions)
            {
                BasicPropertyGridPropertyItem gridItem = CreateItem(definition, settings);
                // The ref variable is overwritten on each pass, so the handler below is attached
                // to this definition's property.
                if (_sourcePropertySet.TryFindNonInheritedProperty(definition.Name, out property))
                {
                    gridItem.PropertyData = property;
                    gridItem.IsInherited = false;
                }
                else
                {
                    // A placeholder with no value stands in for the missing local entry.
                    // SaveChanges removes it again unless it has been given a value.
                    property = definition.CreateProperty(null);
                    gridItem.PropertyData = property;
                    gridItem.IsInherited = inheritable;
                }

                gridItem.PropertyChanged += OnItemPropertyChanged;
                property.PropertyChanged += OnValuePropertyChanged;

                List<BasicPropertyGridItem> properties;
                // Category is used as a dictionary key, so a null category would throw
                // ArgumentNullException. An empty string is allowed and groups the uncategorised
                // properties.
                if (!_propertiesByCategory.TryGetValue(definition.Category, out properties))
                {
                    properties = new List<BasicPropertyGridItem>();
                    _propertiesByCategory.Add(definition.Category, properties);
                }
                properties.Add(gridItem);
            }
            foreach (List<BasicPropertyGridItem> propertiesToSort in _propertiesByCategory.Values)
            {
                propertiesToSort.Sort(BasicPropertyGridItemComparer.Instance);
            }
        }

        #endregion

        #region Functions

        public void SetCategoryPriority(string categoryName, int priority)
        {
            // Priorities are accepted only for non-blank categories that actually hold properties.
            // Other names are ignored silently.
            if (!String.IsNullOrWhiteSpace(categoryName) && _propertiesByCategory.ContainsKey(categoryName))
            {
                _categoryPriorities[categoryName] = priority;

                // Priorities of categories changed, so say good bye to the cached version of the items.
                _propertyGridItems = null;
            }
        }

        /// <summary>
        /// Commmit the current adapter values to the underlying settings <see cref="CascadingPropertySet"/>.
        /// </summary>
        public void SaveChanges()
        {
            foreach (KeyValuePair<string, List<BasicPropertyGridItem>> propertiesPair in _propertiesByCategory)
            {
                foreach (BasicPropertyGridItem gridItem in propertiesPair.Value)
                {
                    BasicPropertyGridPropertyItem gridProperty = gridItem as BasicPropertyGridPropertyItem;
                    if (gridProperty != null)
                    {
                        BaseProperty property = gridProperty.PropertyData as BaseProperty;
                        if (property != null)
                        {
                            // An inherited or valueless property is removed so that the base set's
                            // value shows through. Only overridden properties that hold a value
                            // are written.
                            if ((CanInheritValues && gridProperty.IsInherited) || !property.HasValue)
                            {
                                _sourcePropertySet.RemoveProperty(property.Definition.Name);
                            }
                            else
                            {
                                _sourcePropertySet.SetPropertyValue(property);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The item type must match the definition type, because the template selector and the
        /// bound Values and SelectedEntityId properties depend on it.
        /// </summary>
        private BasicPropertyGridPropertyItem CreateItem(PropertyDefinition propertyDefinition, ISettingsDatabase settings)
        {
            EntityPropertyDefinition entityDefinition = propertyDefinition as EntityPropertyDefinition;
            if (entityDefinition != null)
            {
                return new EntityPropertyGridItem(entityDefinition, settings);
            }
            EnumPropertyDefinition enumDefinition = propertyDefinition as EnumPropertyDefinition;
            if (enumDefinition != null)
            {
                return new EnumPropertyGridItem(enumDefinition);
            }
            return new BasicPropertyGridPropertyItem(propertyDefinition.DisplayName, propertyDefinition.Description);
        }

        private void OnValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BaseProperty property = sender as BaseProperty;
            if (property != null && e.PropertyName == "Value")
            {
                if (PropertyValueChanged != null)
                {
                    // A null inheritance state marks this as a plain value change, not an
                    // inherited/override toggle.
                    PropertyValueChangedEventArgs args = new PropertyValueChangedEventArgs(property, null);
                    PropertyValueChanged(this, args);
                }
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BasicPropertyGridPropertyItem item = sender as BasicPropertyGridPropertyItem;
            if (item != null && e.PropertyName == "IsInherited")
            {
                if (PropertyValueChanged != null)
                {
                    PropertyValueChangedEventArgs args = new PropertyValueChangedEventArgs(item.PropertyData, item.IsInherited);
                    PropertyValueChanged(this, args);
                }
            }
        }

        #endregion
    }
}
