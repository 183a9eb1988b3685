using System;
using System.Windows;
using System.Xml;
using System.Text.RegularExpressions;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Common.Resources;

namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    /// <summary>
    /// Holder for information on a property chosen for a query.
    /// Contains user selected information such as converts the name / and alias to an xml string.
    /// </summary>
    public class QueryProperty : Notifiable
    {
        #region Privates

        private IPropertyMetadata _businessProperty;
        private bool _isGroup;
        private bool _isSelected;
        private bool _isSumOrCount;
        private SortCondition _sortCondition;
        private string _alias = string.Empty;
        private bool _isEditable;
        private bool _useMobileSummaryView;
        private bool _useMobileGroupBy;

        #endregion Privates

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryProperty"/> class. 
        /// No metadata is set and property corresponds to nothing
        /// </summary>
        public QueryProperty()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryProperty"/> class. 
        /// initialzie the query proeprty.
        /// </summary>
        /// <param name="businessProperty">The business property.</param>
        public QueryProperty(BusinessPropertyMetadata businessProperty)
            : this(businessProperty, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryProperty"/> class. 
        /// initialzie the query proeprty.
        /// </summary>
        /// <param name="calculatedValue">The calculated valye.</param>
        public QueryProperty(CalculatedValue calculatedValue)
            : this(calculatedValue, calculatedValue.IsSelected)
        {
            // Runs after the chained constructor, so the alias also passes through the Alias
            // setter, which writes the trimmed value back to the calculated value.
            this.Alias = calculatedValue.Alias;
            this.SortCondition = SortCondition.None;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryProperty"/> class. 
        /// initialzie the query proeprty.
        /// </summary>
        /// <param name="businessProperty">The businesssObject that this proeprty uses.</param>
        /// <param name="isSelected">Should use this filter in seleceted columns.</param>
        public QueryProperty(IPropertyMetadata businessProperty, bool isSelected)
        {
            // The field is set before IsSelected so the IsSelected setter can pass the flag on to
            // a CalculatedValue.
            _businessProperty = businessProperty;
            this.IsSelected = isSelected;

            // With no metadata the property stays not editable; later metadata set through
            // BusinessProperty does not refresh this flag.
            if (_businessProperty != null)
            {
                _isEditable = _businessProperty.IsEditable;
            }
        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets or sets the alias.
        /// </summary>
        /// <value>The alias.</value>
        public string Alias
        {
            get
            {
                return _alias;
                
            }
            set
            {
                
                // An alias that is rejected or only trimmed still flows on to the calculated value
                // below, so it gets the stored alias, not the rejected input.
                if (_alias != value)
                {
                    if (value != null)
                    {
                        //"{, }, &, <, and " can't be used in Alias
                        Regex regex = new Regex(@"[\&\{\}\<\""]");
                        // The alias is copied unescaped into an XML attribute by ToPropertyXml, so
                        // these characters would break or inject markup. On a match the old alias
                        // is kept and only an error box is shown.
                        if (regex.Matches(value).Count > 0)
                        {
                            MessageBoxEx.ShowErrorMessage(Resource.AliasHasInvalidCharacter, null);
                        }
                        else
                        {
                            // Stored trimmed, so the next set of the same padded text counts as a
                            // change again; "  Cost " becomes "Cost".
                            _alias = value.Trim();
                            OnPropertyChanged("Alias");
                        }
                    }
                    else
                    {
                        // Null is kept as null rather than being turned into an empty string, so
                        // ToPropertyXml then writes an empty Alias attribute.
                        _alias = value;
                        OnPropertyChanged("Alias");
                    }
                        

                    // A calculated value keeps its own copy of the alias, and this keeps the two
                    // in step.
                    CalculatedValue calculatedValue = _businessProperty as CalculatedValue;
                    if (calculatedValue != null)
                    {
                        calculatedValue.Alias = _alias;
                    }
                }
            }
        }

        /// <summary>
        /// The property to base the QueryProperty on.
        /// </summary>
        /// <value>The business property.</value>
        public IPropertyMetadata BusinessProperty
        {
            get
            {
                return _businessProperty;
            }
            set
            {
                // Each Can* flag depends on the type of the metadata, so all of them are raised
                // again when it is replaced.
                if (!ReferenceEquals(_businessProperty, value))
                {
                    _businessProperty = value;
                    OnPropertyChanged("BusinessProperty");
                    OnPropertyChanged("CanGroup");
                    OnPropertyChanged("CanSumOrCount");
                    OnPropertyChanged("CanSort");
                    OnPropertyChanged("CanUseMobileSummaryView");
                    OnPropertyChanged("CanUseMobileGroupBy");
                }
            }
        }

        /// <summary>
        /// Gets or sets the proxy property.
        /// </summary>
        /// <value>The proxy property.</value>
        public IPropertyMetadata ProxyProperty
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether [can group].
        /// </summary>
        /// <value><c>true</c> if [can group]; otherwise, <c>false</c>.</value>
        public bool CanGroup
        {
            // With no metadata IsTime is not read and the flag is true, as with the other Can*
            // flags, which only do a type test.
            get { return !(_businessProperty is CalculatedValue) && (_businessProperty == null || !_businessProperty.IsTime); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is group.
        /// </summary>
        /// <value><c>true</c> if this instance is group; otherwise, <c>false</c>.</value>
        public bool IsGroup
        {
            get
            {
                return _isGroup;
            }
            set
            {
                if (_isGroup != value)
                {
                    _isGroup = value;
                    OnPropertyChanged("IsGroup");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is selected].
        /// </summary>
        /// <value><c>true</c> if [is selected]; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;

                    // The selection is mirrored onto a calculated value so that its own saved
                    // state agrees with this column.
                    CalculatedValue calculatedValue = _businessProperty as CalculatedValue;
                    if (calculatedValue != null)
                    {
                        calculatedValue.IsSelected = value;
                    }
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [can sum or count].
        /// </summary>
        /// <value><c>true</c> if [can sum or count]; otherwise, <c>false</c>.</value>
        public bool CanSumOrCount
        {
            get
            { return !(_businessProperty is CalculatedValue); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is sum or count].
        /// </summary>
        /// <value><c>true</c> if [is sum or count]; otherwise, <c>false</c>.</value>
        public bool IsSumOrCount
        {
            get
            {
                return _isSumOrCount;
            }
            set
            {
                if (_isSumOrCount != value)
                {
                    _isSumOrCount = value;
                    OnPropertyChanged("IsSumOrCount");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [can sort].
        /// </summary>
        /// <value><c>true</c> if [can sort]; otherwise, <c>false</c>.</value>
        public bool CanSort
        {
            get
            {
                return !(_businessProperty is CalculatedValue);
            }
        }

        /// <summary>
        /// Gets or sets the sort condition.
        /// </summary>
        /// <value>The sort condition.</value>
        public SortCondition SortCondition
        {
            get
            {
                return _sortCondition;
            }
            set
            {
                if (_sortCondition != value)
                {
                    _sortCondition = value;
                    OnPropertyChanged("SortCondition");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is editable.
        /// </summary>
        /// <value><c>true</c> if this instance is editable; otherwise, <c>false</c>.</value>
        public bool IsEditable
        {
            get
            {
                return _isEditable;
            }
            set
            {
                // Raises a change every time, even when the value is the same.
                _isEditable = value;
                OnPropertyChanged("IsEditable");
            }
        }

        /// <summary>
        /// Can Use Mobile Summary View
        /// </summary>
        public bool CanUseMobileSummaryView
        {
            get
            {
                return !(_businessProperty is CalculatedValue); 
            }
        }

        /// <summary>
        /// Use Mobile Summary View
        /// </summary>
        public bool UseMobileSummaryView
        {
            get
            {
                return _useMobileSummaryView;
            }
            set
            {
                _useMobileSummaryView = value;
                OnPropertyChanged("UseMobileSummaryView");
            }
        }


        /// <summary>
        /// Can use Mobile Group By
        /// </summary>
        public bool CanUseMobileGroupBy
        {
            get
            {
                return !(_businessProperty is CalculatedValue); ;
            }
        }

        /// <summary>
        /// Use mobile Group By
        /// </summary>
        public bool UseMobileGroupBy
        {
            get
            {
                return _useMobileGroupBy;
            }
            set
            {
                _useMobileGroupBy = value;
                OnPropertyChanged("UseMobileGroupBy");
            }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Converts the query proeprty to an xml string for soring.
        /// </summary>
        /// <returns>Xml Representing the property.</returns>
        public string ToSelectXml()
        {
            // Always writes the alias and the selection flags, whether or not the property is
            // selected.
            return ToPropertyXml(_businessProperty, true, true);
        }

        /// <summary>
        /// Converts the query proeprty to an xml string for soring.
        /// </summary>
        /// <returns>Xml Representing the property.</returns>
        public string ToAggregateXml()
        {
            // Only selected columns that are marked for totals take part; anything else returns an
            // empty string so callers can join the results.
            if (_isSelected && _isSumOrCount)
            {
                return ToPropertyXml(_businessProperty, true, false);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Converts the query proeprty to an xml string for soring.
        /// </summary>
        /// <returns>Xml Representing the property.</returns>
        public string ToGroupByXml()
        {
            // Grouping XML leaves out the alias and flags and is empty unless the column is both
            // selected and grouped.
            if (_isSelected && _isGroup)
            {
                return ToPropertyXml(_businessProperty, false, false);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Converts the query proeprty to an xml string for soring.
        /// </summary>
        /// <returns>Xml Representing the property.</returns>
        public string ToSortByXml()
        {
            // Calculated values and other metadata types never produce a sort element, even when a
            // sort condition is set.
            if(_isSelected && _sortCondition != SortCondition.None && _businessProperty is BusinessPropertyMetadata)
            {
                BusinessPropertyMetadata businessPropertyMetadata = (BusinessPropertyMetadata)_businessProperty;
                return "<SortCondition BusinessObjectId=\"" + 
                    businessPropertyMetadata.BusinessObjectMetadataId.ToString() +
                    "\" BusinessPropertyId=\"" + 
                    businessPropertyMetadata.Id.ToString() +
                    "\" DynamicId=\"" +
                    businessPropertyMetadata.DynamicId +
                    "\" SortDirection=\"" +
                    _sortCondition.ToString() +
                    "\" />";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the attribute text by hand; each optional block opens with the closing quote of
        /// the attribute before it, and the final "\" /&gt;" closes whichever attribute came last.
        /// Any metadata other than BusinessPropertyMetadata gives an empty string.
        /// </summary>
        private string ToPropertyXml(IPropertyMetadata propertyMetadata, bool includeAlias, bool includeSelected)
        {
            string selectXml = string.Empty;

            BusinessPropertyMetadata currentPropertyMetadata = propertyMetadata as BusinessPropertyMetadata;

            if (currentPropertyMetadata != null)
            {
                selectXml = "<Property BusinessObjectId=\"" +
                    currentPropertyMetadata.BusinessObjectMetadataId.ToString() +
                    "\" BusinessPropertyId=\"" +
                    currentPropertyMetadata.Id.ToString() +
                    "\" DynamicId=\"" +
                    currentPropertyMetadata.DynamicId +
                    "\" DynamicDataBusinessObjectType=\"" +
                    currentPropertyMetadata.DynamicDataBusinessObjectType.ToString();
                    
                    // The alias goes in as it is, with no escaping; the Alias setter is the only
                    // filter on its characters.
                    if(includeAlias)
                        selectXml = selectXml +  "\" Alias=\"" + _alias;

                    if (includeSelected)
                        selectXml = selectXml + "\" Selected=\"" +
                        _isSelected.ToString() + "\" IsEditable=\"" +
                        _isEditable.ToString() + "\" UseMobileSummaryView=\"" +
                        _useMobileSummaryView.ToString() + "\" UseMobileGroupBy=\"" +
                        _useMobileGroupBy.ToString();

                selectXml = selectXml + "\" />";
            }

            return selectXml;
        }
        #endregion Methods
    }
}
