namespace LormeNix.Common.BusinessEntities.FilterConfiguration
{
    using LormeNix.Common.Resources;
    using LormeNix.Foundation.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using System.Xml.XPath;

    /// <summary>
    /// Define a generic filter condition
    /// </summary>
    public class QueryFilter : ObservableObject, IConditionFilter
    {
        #region ReadOnlyFields
        
        /// <summary>
        /// A value which represents the variable value
        /// </summary>
        private readonly Guid _variableValue = new Guid("735FCD3A-42E7-41E1-9B0E-3B3E425B9DEF");

        #endregion

        #region Fields

        /// <summary>
        /// A value which represents the business property
        /// </summary>
        private BusinessPropertyMetadata _businessProperty;

        /// <summary>
        /// A value which represents the close parenthesis
        /// </summary>
        private QueryFilterCloseParenthesis _closeParenthesis;

        /// <summary>
        /// A value which represents the criterion
        /// </summary>
        private QueryFilterCriterion _criterion;

        /// <summary>
        /// A value which represents the value
        /// </summary>
        private string _value = string.Empty;

        /// <summary>
        /// A value which represents whether to use variable
        /// </summary>
        private bool _isValueVariable;

        /// <summary>
        /// A value which represents whether to use quick filter
        /// </summary>
        private bool _useQuickFilter;

        /// <summary>
        /// A value which represents the open parenthesis
        /// </summary>
        private QueryFilterOpenParenthesis _openParenthesis;

        /// <summary>
        /// A value which represents the operand
        /// </summary>
        private QueryFilterOperand _operand;

        /// <summary>
        /// A value which represents the error
        /// </summary>
        private string _error;

        /// <summary>
        /// A value which checks if report parameter
        /// </summary>
        private bool _isReportParameter;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets business property metadata
        /// </summary>
        public BusinessPropertyMetadata BusinessProperty
        {
            get
            {
                return this._businessProperty;
            }

            set
            {
                // Error is cleared only on an actual change to a non-null property. Setting null
                // keeps any existing error.
                if (this.Set(ref this._businessProperty, value, "BusinessProperty"))
                {
                    if (this._businessProperty != null)
                    {
                        this.Error = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets close parenthesis value in a QueryFilterCloseParenthesis enum
        /// </summary>
        public QueryFilterCloseParenthesis CloseParenthesis
        {
            get
            {
                return this._closeParenthesis;
            }

            set
            {
                this.Set(ref this._closeParenthesis, value, "CloseParenthesis");
            }
        }

        /// <summary>
        /// Gets or sets criterion value in a QueryFilterCriterion enum
        /// </summary>
        public QueryFilterCriterion Criterion
        {
            get
            {
                return this._criterion;
            }

            set
            {
                this.Set(ref this._criterion, value, "Criterion");
            }
        }

        /// <summary>
        /// Gets or sets if this value is a variable or not
        /// </summary>
        public bool IsValueVariable
        {
            get
            {
                return this._isValueVariable;
            }

            set
            {
                this.Set(ref this._isValueVariable, value, "IsValueVariable");
            }
        }

        /// <summary>
        /// Gets or sets if use quick filter or not
        /// </summary>
        public bool UseQuickFilter
        {
            get
            {
                return this._useQuickFilter;
            }

            set
            {
                this.Set(ref this._useQuickFilter, value, "UseQuickFilter");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it is report parameter.
        /// </summary>
        /// <value>
        /// The is report parameter.
        /// </value>
        public bool IsReportParameter
        {
            get
            {
                return this._isReportParameter;
            }

            set
            {
                this.Set(ref this._isReportParameter, value, "IsReportParameter");
            }
        }

        /// <summary>
        /// Gets or sets open parenthesis value in a QueryFilterOpenParenthesis enum
        /// </summary>
        public QueryFilterOpenParenthesis OpenParenthesis
        {
            get
            {
                return this._openParenthesis;
            }

            set
            {
                this.Set(ref this._openParenthesis, value, "OpenParenthesis");
            }
        }

        /// <summary>
        /// Gets or sets operand value in a QueryFilterOperand enum which can be And or Or
        /// </summary>
        public QueryFilterOperand Operand
        {
            get
            {
                return this._operand;
            }

            set
            {
                this.Set(ref this._operand, value, "Operand");
            }
        }

        /// <summary>
        /// Gets or sets the string value of this filter
        /// </summary>
        public string Value
        {
            get
            {
                return this._value;
            }

            set
            {
                this.Set(ref this._value, value, "Value");
            }
        }

        /// <summary>
        /// Gets Error of this filter
        /// </summary>
        public string Error
        {
            get
            {
                return this._error;
            }

            // Set only by the property setter. CreateFromXml writes the field directly.
            private set
            {
                this.Set(ref this._error, value, "Error");
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the QueryFilter class
        /// </summary>
        public QueryFilter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the QueryFilter class
        /// </summary>
        /// <param name="openParenthesis">open parenthesis value</param>
        /// <param name="businessProperty">business Property Metadata value</param>
        /// <param name="criterion">criterion value</param>
        /// <param name="value">filter string value</param>
        /// <param name="closeParenthesis">close parenthesis value</param>
        /// <param name="operand">operand value</param>
        /// <param name="useQuickFilter">to set if filter is quick filter or not</param>
        /// <param name="isReportParameter">A value indicating whether it is report parameter.</param>
        public QueryFilter(QueryFilterOpenParenthesis openParenthesis, BusinessPropertyMetadata businessProperty, QueryFilterCriterion criterion, string value, QueryFilterCloseParenthesis closeParenthesis, QueryFilterOperand operand, bool useQuickFilter, bool isReportParameter)
        {
            this._openParenthesis = openParenthesis;
            this._businessProperty = businessProperty;
            this._criterion = criterion;

            this._value = value;

            this._closeParenthesis = closeParenthesis;
            this._operand = operand;
            this._useQuickFilter = useQuickFilter;
            this._isReportParameter = isReportParameter;

            // The sentinel is turned back into a flag here, so Value never exposes the GUID text.
            if (this._value == this._variableValue.ToString())
            {
                this._value = string.Empty;
                this._isValueVariable = true;
            }
            else
            {
                this._isValueVariable = false;
            }
        }

        /// <summary>
        /// A filter that is neither a quick filter nor a report parameter, with no closing
        /// parenthesis and no operand after it unless given.
        /// </summary>
        public QueryFilter(QueryFilterOpenParenthesis openParenthesis, BusinessPropertyMetadata businessProperty, QueryFilterCriterion criterion, string value, QueryFilterCloseParenthesis closeParenthesis = QueryFilterCloseParenthesis.None, QueryFilterOperand operand = QueryFilterOperand.None)
            : this(openParenthesis, businessProperty, criterion, value, closeParenthesis, operand, false, false)
        {
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// This method creates a Filter Object based on 'XPathNavigator' object
        /// </summary>
        /// <param name="parser">
        /// The metadata display name parser which will be used to construct human readable message for
        /// user regarding error in case can't properly identify right business property due filter syntax error.
        /// </param>
        /// <param name="iXPathNavigable">
        /// XPathNavigator object that has filter information
        /// </param>
        /// <returns>
        /// returns new Filter Object if the input parameter is not null else returns null
        /// </returns>
        public static QueryFilter CreateFromXml(IMetadataParser parser, IXPathNavigable iXPathNavigable)
        {
            if (parser == null)
            {
                throw new ArgumentNullException("parser");
            }

            // Only XmlNode instances are accepted, because the attributes are read through
            // XmlNode.Attributes.
            var node = iXPathNavigable as XmlNode;
            if (node == null)
            {
                throw new ArgumentException("iXPathNavigable");
            }

            // These required attributes must exist and parse. A missing attribute or bad enum text
            // throws rather than yielding a partial filter.
            QueryFilterOpenParenthesis openParenthesis = (QueryFilterOpenParenthesis)Enum.Parse(typeof(QueryFilterOpenParenthesis), node.Attributes["OpenParenthesis"].Value);

            var businessObject = (BusinessObjectMetadata)Metadata.Instance.Lookup(new Guid(node.Attributes["BusinessObjectId"].Value));

            var businessPropertyId = new Guid(node.Attributes["BusinessPropertyId"].Value);
            var dynamicId = node.Attributes["DynamicId"].Value;
            CommonBusinessObjectType? dynamicDataBusinessObjectType = GetDynamicDataBusinessObjectType(node.Attributes["DynamicDataBusinessObjectType"]);
            // Id and DynamicId together can still match zero or several properties. SelectProperty
            // resolves that.
            var businessProperty = businessObject.Properties.Where(bP => bP.Id == businessPropertyId && bP.DynamicId == dynamicId).ToList();

            QueryFilterCriterion criterion = (QueryFilterCriterion)Enum.Parse(typeof(QueryFilterCriterion), node.Attributes["Criterion"].Value);
            string value = node.Attributes["Value"].Value;
            QueryFilterCloseParenthesis closeParenthesis = (QueryFilterCloseParenthesis)Enum.Parse(typeof(QueryFilterCloseParenthesis), node.Attributes["CloseParenthesis"].Value);
            QueryFilterOperand operand = (QueryFilterOperand)Enum.Parse(typeof(QueryFilterOperand), node.Attributes["Operand"].Value);

            // UseQuickFilter and IsReportParameter are optional. A missing or unparsable value is
            // read as false.
            bool useQuickFilter = false;
            if (node.Attributes["UseQuickFilter"] != null)
            {
                bool.TryParse(node.Attributes["UseQuickFilter"].Value, out useQuickFilter);
            }

            bool isReportParameter = false;
            if (node.Attributes["IsReportParameter"] != null)
            {
                bool.TryParse(node.Attributes["IsReportParameter"].Value, out isReportParameter);
            }

            string error;
            BusinessPropertyMetadata finalBusinessProperty = SelectProperty(businessProperty, dynamicDataBusinessObjectType, parser, out error);
            // The error goes to the field so that no change notification fires during creation. It
            // is set even when the property is null.
            return new QueryFilter(openParenthesis, finalBusinessProperty, criterion, value, closeParenthesis, operand, useQuickFilter, isReportParameter) { _error = error };
        }

        /// <summary>
        /// Select the target businessProperty form a small list
        /// </summary>
        /// <param name="candidates">
        /// The candidates.
        /// </param>
        /// <param name="dynamicType">
        /// The dynamic type.
        /// </param>
        /// <param name="parser">
        /// The metadata display name parser 
        /// </param>
        /// <param name="error">
        /// The error.
        /// </param>
        /// <returns>
        /// The selected business property
        /// </returns>
        private static BusinessPropertyMetadata SelectProperty(List<BusinessPropertyMetadata> candidates, CommonBusinessObjectType? dynamicType, IMetadataParser parser, out string error)
        {
            error = null;
            // Exactly one candidate is the only case that succeeds without narrowing.
            if (candidates.Count == 1)
            {
                return candidates.First();
            }

            if (candidates.Count == 0)
            {
                error = Resource.InvalidSyntax_CannotResolveBPInWhere;
            }
            else
            {
                if (dynamicType.HasValue)
                {
                    // Narrows once by dynamic type and passes null, so the recursion is at most
                    // one level deep. Narrowing to none or still several ends in an error.
                    return SelectProperty(candidates.FindAll(bp => bp.DynamicDataBusinessObjectType == dynamicType), null, parser, out error);
                }

                // Candidate names are joined with the current culture's list separator, for
                // example "A, B" where that separator is a comma.
                error = string.Format(Resource.InvalidSyntax_NonUniqueBPInWhere, string.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator, candidates.Select(p => parser.GetPropertyName(p))));
            }

            return null;
        }

        /// <summary>
        /// The get dynamic data business object type.
        /// </summary>
        /// <param name="attribute">
        /// The attribute.
        /// </param>
        /// <returns>
        /// Dynamic Data Business Object Type
        /// </returns>
        private static CommonBusinessObjectType? GetDynamicDataBusinessObjectType(XmlAttribute attribute)
        {
            CommonBusinessObjectType result;
            if (attribute != null && Enum.TryParse(attribute.Value, out result))
            {
                return result;
            }

            return null;
        }
        #endregion Static Methods

        /// <summary>
        /// Override the ToString method
        /// </summary>
        /// <returns>
        /// String result
        /// </returns>
        public override string ToString()
        {
            // The parenthesis enums are used as counts. For example, an OpenParenthesis whose
            // integer value is 2 writes "((". Operand value 0 writes no operand word.
            return string.Empty +
                new string('(', (int)this.OpenParenthesis) +
                (this.BusinessProperty != null ? this.BusinessProperty.ToString() : string.Empty) + " " +
                this.Criterion.ToString() + " " +
                "\"" + this.Value + "\"" +
                new string(')', (int)this.CloseParenthesis) +
                        ((int)this.Operand != 0 ? " " + this.Operand.ToString() : string.Empty);
        }

        /// <summary>
        /// Here XML string is built using this method
        /// </summary>
        /// <param name="saveVariableValue">true if we want to save the variabble value (this is being stored in the container)</param>
        /// <param name="valueReplacement">value to be replaced with the value preseent in the container</param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        public string ToXml(bool saveVariableValue, string valueReplacement = null)
        {
            // A filter with no business property writes nothing, so it disappears from the saved
            // XML.
            if (this._businessProperty != null)
            {
                string newString;
                // When saving with a variable, the sentinel GUID is written in place of the value
                // so it can be recognized on load.
                if (saveVariableValue && this._isValueVariable)
                {
                    newString = this._variableValue.ToString();
                }
                else if (!saveVariableValue && this._isValueVariable && valueReplacement != null)
                {
                    newString = NormalizeXmlValue(valueReplacement, true);
                }
                else
                {
                    newString = NormalizeXmlValue(this._value, true);
                }

                // Enums are written as integers and booleans as "True" or "False". CreateFromXml
                // parses both forms back.
                return "<Filter BusinessObjectId=\"" + this._businessProperty.BusinessObjectMetadataId.ToString() + "\" BusinessPropertyId=\"" + this._businessProperty.Id.ToString() + "\" DynamicId=\"" + this._businessProperty.DynamicId + "\" DynamicDataBusinessObjectType=\"" + this._businessProperty.DynamicDataBusinessObjectType.ToString() + "\" OpenParenthesis=\"" + ((int)this._openParenthesis).ToString() + "\" Criterion=\"" + ((int)this._criterion).ToString() + "\" Value=\"" + newString + "\" CloseParenthesis=\"" + ((int)this._closeParenthesis).ToString() + "\" Operand=\"" + ((int)this._operand).ToString() + "\" UseQuickFilter=\"" + this._useQuickFilter.ToString() + "\" IsReportParameter=\"" + this._isReportParameter.ToString() + "\" />";
            }

            return string.Empty;
        }

        /// <summary>
        /// This method normalizes the XML contained values
        /// </summary>
        /// <param name="newString">string to be normalized</param>
        /// <param name="prepareForXmlMarkup">is normalized string is for XML markup</param>
        /// <returns>
        /// The <see cref="string"/>
        /// </returns>
        private static string NormalizeXmlValue(string newString, bool prepareForXmlMarkup)
        {
            if (!string.IsNullOrEmpty(newString))
            {
                if (prepareForXmlMarkup)
                {
                    // "&" must be escaped first. Otherwise the ampersands added by the later
                    // replacements would be escaped again. For example, "a<b" becomes "a&lt;b".
                    newString = newString.Replace("&", "&amp;");
                    newString = newString.Replace("<", "&lt;");
                    newString = newString.Replace(">", "&gt;");
                    newString = newString.Replace("\"", "&quot;");
                    newString = newString.Replace("'", "&apos;");
                }
                else
                {
                    // Reverses the same five entities.
                    newString = newString.Replace("&amp;", "&");
                    newString = newString.Replace("&lt;", "<");
                    newString = newString.Replace("&gt;", ">");
                    newString = newString.Replace("&quot;", "\"");
                    newString = newString.Replace("&apos;", "'");
                }
            }

            return newString;
        }
    }
}
