/*
 * Wraps one designer property so that a set of them can be sorted and checked for comparison
 * display. Sort order is the category's shared priority, then the category name, then the
 * property's own priority, then the caller-supplied sequence. The constructor works out a display
 * name and records the property's category priority in a dictionary shared across instances,
 * keeping the lowest value seen per category. It also reads merge data. Because construction
 * lowers shared values, every instance of a set should be built before sorting. IsPopulated
 * decides whether a value differs from its declared default or is non-empty.
 */
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace LormeNix.Reporting.DesignerModel.ComparisonEngine
{
    internal class SortableProperty : IComparable<SortableProperty>
    {
        #region Members

        private const string _textColourPropertyName = "Color";
        private const string _backgroundColourPropertyName = "BackgroundColor";

        /// <summary>
        /// Parallel lists: the type at index i is tested with the predicate at index i. The first
        /// matching type in list order decides, so the order of the two lists must stay in step.
        /// </summary>
        private static List<Type> _isPopulatedTypes;
        private static List<Predicate<object>> _isPopulatedMethods;

        private DesignProperty _property;
        private int _sequence;
        private int _priority;
        private string _category;
        /// <summary>
        /// Caller-owned dictionary shared by all properties being sorted together.
        /// InitialisePriorities writes to it, and GetSharedCategoryPriority reads from it.
        /// </summary>
        private Dictionary<string, int> _categoryPriorities;
        private bool _isMergeable;
        private string _path;
        private BaseDesignItem _pathRoot;
        private string _nameKey;
        private string _name;

        #endregion

        #region Constructor

        static SortableProperty()
        {
            _isPopulatedTypes = new List<Type>()
            {
                typeof(ObservableItem),
                typeof(string),
                typeof(ICollection)
            };

            _isPopulatedMethods = new List<Predicate<object>>()
            {
                new Predicate<object>(IsObservableItemPopulated),
                new Predicate<object>(IsStringPopulated),
                new Predicate<object>(IsCollectionPopulated)
            };
        }

        public SortableProperty(DesignProperty property, int sequence, Dictionary<string, int> categoryPriorities)
        {
            this._property = property;
            this._sequence = sequence;
            this._categoryPriorities = categoryPriorities;

            this.InitialiseDisplayName();
            this.InitialisePriorities();
            this.InitialiseMergeData();
        }

        #endregion

        #region Public Properties

        public string Name
        {
            get { return this._name; }
        }

        public string NameKey
        {
            get { return this._nameKey; }
        }

        public string Category
        {
            get { return this._category; }
        }

        public bool IsMergeable
        {
            get { return this._isMergeable; }
        }

        public DesignProperty Property
        {
            get { return this._property; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Example: categories "Font" (shared priority 2) and "Layout" (shared priority 5) give 2 -
        /// 5 = -3, so the Font property sorts first. A null rhs returns -1, so a non-null instance
        /// orders ahead of null.
        /// </summary>
        public int CompareTo(SortableProperty rhs)
        {
            if(rhs != null)
            {
                // Categories that were null or whitespace were never added to the shared dictionary,
                // so the property's own category priority is used for them.
                int result = this.GetSharedCategoryPriority() - rhs.GetSharedCategoryPriority();
                if(result == 0)
                {
                    // Categories tie on priority, so ordering falls to the category name;
                    // string.Compare places a null category before any non-null one.
                    result = string.Compare(this._category, rhs._category);
                    if(result == 0)
                    {
                        result = this._priority - rhs._priority;
                        // Sequence is the last tie-breaker, keeping the caller's original order
                        // within equal priorities.
                        if(result == 0)
                            result = this._sequence - rhs._sequence;
                    }
                }
                return result;
            }
            return -1;
        }

        public bool IsPopulated()
        {
            // A null value always counts as not populated.
            object value = this._property.GetValue();
            if(value != null)
            {
                Type type = value.GetType();

                // When a DefaultValueAttribute exists, the comparison with the default decides the
                // result. The one exception is a non-default expression, which breaks out of the
                // switch to the type-based checks below.
                if(this._property.Property.Attributes[typeof(DefaultValueAttribute)] is DefaultValueAttribute defaultValueAttribute)
                {
                    switch(value)
                    {
                        case DesignExpression expValue:
                            if(expValue.Expression.Equals(defaultValueAttribute.Value))
                                return false;
                            break;
                        case DesignRSize sizeValue:
                            // Both the default text and the value's original text are parsed into
                            // a number and a unit, and the value is populated if either part
                            // differs. For example, default "0pt" and value "2pt" gives 2 != 0,
                            // which is true. If the default is not a string or either parse fails,
                            // the value counts as populated.
                            if(defaultValueAttribute.Value is string defaultSizeText 
                                && RSize.DefineSizeValueAndUnit(defaultSizeText, out double defaultSize, out string defaultUnitText) 
                                && RSize.DefineSizeValueAndUnit(sizeValue.Original, out double valueSize, out string valueUnitText)
                            )
                            {
                                var defaultUnit = RSize.GetUnitFromString(defaultUnitText);
                                var valueUnit = RSize.GetUnitFromString(valueUnitText);

                                return valueSize != defaultSize || valueUnit != defaultUnit;
                            }
                            return true;
                        default:
                            return !(value.Equals(defaultValueAttribute.Value));
                    }
                }

                // Interface entries are matched through the value's implemented interfaces. Class
                // entries match the exact type, a subclass, or a Nullable of that type.
                for(int idx = 0; idx < _isPopulatedTypes.Count; ++idx)
                {
                    Type ptype = _isPopulatedTypes[idx];

                    bool compareTypes = false;
                    if(ptype.IsInterface)
                    {
                        HashSet<Type> typeInterfaces = new HashSet<Type>(type.GetInterfaces());
                        compareTypes = typeInterfaces.Contains(ptype);
                    }
                    else
                    {
                        compareTypes = type == ptype ||
                            type.IsSubclassOf(ptype) ||
                            (type.IsGenericType &&
                             type.GetGenericTypeDefinition() == typeof(Nullable<>) &&
                             Nullable.GetUnderlyingType(type) == ptype);
                    }

                    if(compareTypes)
                    {
                        return _isPopulatedMethods[idx].Invoke(value);
                    }
                }

                // A non-null value that matches none of the listed types counts as populated.
                return true;
            }
            return false;
        }

        public object GetValue()
        {
            // For the descriptor property of a custom report item, the descriptor's display name
            // is returned instead of the descriptor object. Every other property returns its raw
            // value.
            if(this._property.Property.ComponentType == typeof(DesignCustomReportItem) && this._property.Property.PropertyType == typeof(CriUiDescriptor))
            {
                if(this._property.GetValue() is CriUiDescriptor descriptor)
                {
                    return descriptor.DisplayName;
                }
            }
            return this._property.GetValue();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The name key comes from the first source that applies: a DisplayNameKeyAttribute, then a
        /// comparison-specific key for Color and BackgroundColor, then the generic key. For
        /// example, a property "Width" gets "DesignerModel_PropertyName_Width".
        /// </summary>
        private void InitialiseDisplayName()
        {
            if(this._property.Property.Attributes[typeof(DisplayNameKeyAttribute)] is DisplayNameKeyAttribute displayNameKeyAttribute)
            {
                this._nameKey = displayNameKeyAttribute.NameKey;
            }
            // Hacky solution for unique comparison property names.
            else if(this._property.Property.Name == _textColourPropertyName || this._property.Property.Name == _backgroundColourPropertyName)
            {
                this._nameKey = string.Format("DesignerModel_PropertyName_{0}_Comparison", this._property.Property.Name);
            }
            else
            {
                this._nameKey = string.Format("DesignerModel_PropertyName_{0}", this._property.Property.Name);
            }

            // Custom report item descriptors supply their own display name and skip the resource
            // lookup, although _nameKey is still set above.
            if(this._property.Property is DesignCustomReportItem.CriPropertyDescriptor criDescriptor)
            {
                this._name = criDescriptor.DisplayName;
            }
            else
            {
                this._name = ReportingResourceHelper.GetResourceString(this._nameKey);

                // A lookup that returns the key itself is treated as a miss, so the descriptor's
                // DisplayName is used instead.
                if(this._name.Equals(this._nameKey))
                {
                    // This is the case where we are unable to find a valid key to translate and need to default to the property from .NET
                    this._name = this._property.Property.DisplayName;
                }
            }

            // A property marked for parenthesis gets its name wrapped in brackets, so "Name"
            // becomes "(Name)".
            if(this._property.Property.Attributes[typeof(ParenthesizePropertyNameAttribute)] is ParenthesizePropertyNameAttribute parenthesizePropertyNameAttribute && parenthesizePropertyNameAttribute.NeedParenthesis)
            {
                this._name = "(" + this._name + ")";
            }
        }

        /// <summary>
        /// The shared dictionary keeps the lowest category priority seen. For example, if "Font"
        /// properties arrive with 4, then 2, then 7, the stored value goes 4, then 2, and stays 2.
        /// Null or whitespace categories are never recorded.
        /// </summary>
        private void InitialisePriorities()
        {
            this._priority = this._property.GetPriority();
            this._category = this._property.GetCategory();
            if(!string.IsNullOrWhiteSpace(this._category))
            {
                int priority = this._property.GetCategoryPriority();
                if(this._categoryPriorities.TryGetValue(this._category, out int currentPriority))
                {
                    if(priority < currentPriority)
                    {
                        this._categoryPriorities[this._category] = priority;
                    }
                }
                else
                {
                    this._categoryPriorities.Add(this._category, priority);
                }
            }
        }

        private void InitialiseMergeData()
        {
            // Properties are mergeable unless a ComparableAttribute says otherwise.
            this._isMergeable = true;
            if(this._property.Property.Attributes[typeof(ComparableAttribute)] is ComparableAttribute comparableAttribute)
            {
                this._isMergeable = comparableAttribute.IsMergeable;
            }

            // Cache the path to the property.
            if(this._isMergeable)
            {
                // The path is computed only for mergeable properties, so _path and _pathRoot stay
                // null for the rest.
                this._path = this._property.GetPath(out this._pathRoot);
            }
        }

        private int GetSharedCategoryPriority()
        {
            // Falls back to the property's own category priority when its category was never
            // recorded in the shared dictionary.
            if(!string.IsNullOrWhiteSpace(this._category) && this._categoryPriorities.TryGetValue(this._category, out int priority))
                return priority;
            return this._property.GetCategoryPriority();
        }

        /// <summary>
        /// Each predicate re-checks the value's type, so passing a mismatched value yields false
        /// rather than throwing.
        /// </summary>
        private static bool IsObservableItemPopulated(object value)
        {
            return value is ObservableItem obj && obj.IsPopulated;
        }

        private static bool IsStringPopulated(object value)
        {
            return value is string str && !string.IsNullOrEmpty(str);
        }

        private static bool IsCollectionPopulated(object value)
        {
            return value is ICollection collection && collection.Count > 0;
        }

        #endregion
    }
}
