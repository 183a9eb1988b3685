using System;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Common.BusinessEntities.ConditionalFormatting {
	/// <summary>
	/// A single condition row of a conditional-formatting filter, saved to and read back from a
	/// FormattingFilter XML element.
	/// </summary>
	public class ConditionFilter : ObservableObject, IConditionFilter
	{
		private BusinessPropertyMetadata _businessProperty;
		private QueryFilterCloseParenthesis _closeParenthesis;
		private QueryFilterCriterion _criterion;
		private bool _isValueVariable;
		private QueryFilterOpenParenthesis _openParenthesis;
		private QueryFilterOperand _operand;
		private string _error;
		/// <summary>
		/// Marker written as the Value when the value is a variable; the constructor turns it back
		/// into an empty value with IsValueVariable set.
		/// </summary>
		private static readonly Guid _variableValue = new Guid("{735FCD3A-42E7-41E1-9B0E-3B3E425B9DEF}");
        #region Standard Attributes
        /// <summary>
		/// Gets or sets the business property
		/// </summary>
		public BusinessPropertyMetadata BusinessProperty
		{
		    get
		    {
		        return _businessProperty;
		    }
		    set
		    {
		        // Error is cleared only when the property really changed to a non-null one, so
		        // assigning null keeps any error read from XML.
		        if( Set( ref _businessProperty, value, nameof( BusinessProperty ) ) && _businessProperty != null )
		        {
		            Error = null;
                }
            }
		}

		/// <summary>
		/// Gets or sets the close parenthesis
		/// </summary>
		public QueryFilterCloseParenthesis CloseParenthesis
		{
		    get
		    {
		        return _closeParenthesis;
		    }
		    set
		    {
		        Set( ref _closeParenthesis, value, nameof( CloseParenthesis ) );
		    }
		}

		/// <summary>
		/// Gets or sets the criterion
		/// </summary>
		public QueryFilterCriterion Criterion
		{
		    get
		    {
		        return _criterion;
		    }
		    set
		    {
		        Set( ref _criterion, value, nameof( Criterion ) );
		    }
		}

		/// <summary>
		/// Gets or sets whether the value is a variable
		/// </summary>
		public bool IsValueVariable
		{
		    get
		    {
		        return _isValueVariable;
		    }
		    set
		    {
		        Set( ref _isValueVariable, value, nameof( IsValueVariable ) );
		    }
		}

		/// <summary>
		/// Gets or sets the open parenthesis
		/// </summary>
		public QueryFilterOpenParenthesis OpenParenthesis
        {
		    get
		    {
		        return _openParenthesis;
		    }
		    set
		    {
		        Set( ref _openParenthesis, value, nameof( OpenParenthesis ) );
		    }
		}

		/// <summary>
		/// Gets or sets the operand
		/// </summary>
		public QueryFilterOperand Operand
		{
		    get
		    {
		        return _operand;
		    }
		    set
		    {
		        Set( ref _operand, value, nameof( Operand ) );
		    }
		}

		/// <summary>
		/// Gets or sets the value
		/// </summary>
		public string Value
		{
		    get
		    {
		        return _value;
		    }
		    set
		    {
		        Set( ref _value, value, nameof( Value ) );
		    }
		}

		/// <summary>
		/// Gets or sets the error from reading this condition from xml
		/// </summary>
		public string Error
		{
		    get
		    {
		        return _error;
		    }
		    private set
		    {
		        Set( ref _error, value, nameof( Error ) );
		    }
		}
        #endregion Standard Attributes

        #region UI Bind Hooks
        /// <summary>
        /// Fixed at false and setter ignored; these exist only so shared filter UI can bind to
        /// them.
        /// </summary>
        public bool UseQuickFilter { get => false; set { } }
        public bool IsReportParameter { get => false; set { } }
        #endregion UI Bind Hooks

        #region Constructors
        private string _value = string.Empty;

		public ConditionFilter(QueryFilterOpenParenthesis openParenthesis, BusinessPropertyMetadata businessProperty,
			QueryFilterCriterion criterion, string value, QueryFilterCloseParenthesis closeParenthesis,
			QueryFilterOperand operand)
		{
			_openParenthesis = openParenthesis;
			_businessProperty = businessProperty;
			_criterion = criterion;
			_value = value;
			_closeParenthesis = closeParenthesis;
			_operand = operand;

			// A value equal to the marker text means "variable"; any other text, including empty,
			// is kept as a literal value.
			if (_value == _variableValue.ToString())
			{
				_value = string.Empty;
				_isValueVariable = true;
			}
			else 
			{
				_isValueVariable = false;
			}
		}

		/// <summary>
		///  This constructor was necessary due to parameters that are required to be database persistent
		///  that do not have a related database field.
		/// </summary>
		public ConditionFilter()
		{
		}
		#endregion Constructors


		/// <summary>
		/// Every attribute read here except DynamicDataBusinessObjectType must be present, or
		/// indexing the attribute throws; enum fields may be names or the integers ToXml writes.
		/// </summary>
		public static ConditionFilter CreateFromXml( IXPathNavigable iXPathNavigable )
		{
            if( !( iXPathNavigable is XmlNode node ) ) { throw new ArgumentException( "iXPathNavigable" ); }

			var openParenthesis = (QueryFilterOpenParenthesis)Enum.Parse(typeof(QueryFilterOpenParenthesis), node.Attributes[ "OpenParenthesis" ].Value);
            var businessObject = (BusinessObjectMetadata)Metadata.Instance.Lookup( new Guid( node.Attributes[ "BusinessObjectId" ].Value ) );
            var businessPropertyId = new Guid( node.Attributes[ "BusinessPropertyId" ].Value );
			var dynamicId = node.Attributes[ "DynamicId" ].Value;
			var dynamicDataBusinessObjectType  = GetDynamicDataBusinessObjectType(node.Attributes[ "DynamicDataBusinessObjectType" ]);
			var criterion = (QueryFilterCriterion)Enum.Parse(typeof(QueryFilterCriterion), node.Attributes[ "Criterion" ].Value);
			// The parser has already undone the entity escaping ToXml applies, so "&amp;lt;" read
			// here becomes "&lt;", not "<".
			var value = node.Attributes[ "Value" ].Value;
			var closeParenthesis = (QueryFilterCloseParenthesis)Enum.Parse(typeof(QueryFilterCloseParenthesis), node.Attributes[ "CloseParenthesis" ].Value);
			var operand = (QueryFilterOperand)Enum.Parse(typeof(QueryFilterOperand), node.Attributes[ "Operand" ].Value);
			// A property is matched on both Id and DynamicId; several dynamic properties can share
			// one Id.
			var candidates = businessObject.Properties.Where( bP => bP.Id == businessPropertyId && bP.DynamicId == dynamicId ).ToList();
			var businessProperty = SelectProperty( candidates, dynamicDataBusinessObjectType, out var invalid );
			// A non-numeric ConditionalFormattingId is skipped without error; a missing attribute
			// still throws.
			if ( businessProperty != null && int.TryParse( node.Attributes[ "ConditionalFormattingId" ].Value, out int currentValue ) )
			{
			    businessProperty.ConditionalFormattingId = currentValue;
			}

            // The resolve error is kept even though the property may be null, so callers can
            // report why the condition is unusable.
            return new ConditionFilter(openParenthesis,businessProperty, criterion, value, closeParenthesis, operand) { _error = invalid };
		}

		/// <summary>
		/// IsValueVariable is not passed on; the copy is variable only if its value equals the
		/// marker text.
		/// </summary>
		public ConditionFilter GetCopy()
		{
			return new ConditionFilter(_openParenthesis, _businessProperty, _criterion, _value, _closeParenthesis, _operand);
		}

		/// <summary>
		/// One candidate wins outright; none sets an error; several are narrowed once by dynamic
		/// type, then re-checked with no type so a second tie returns null with no error.
		/// </summary>
		private static BusinessPropertyMetadata SelectProperty( System.Collections.Generic.List<BusinessPropertyMetadata> candidates, CommonBusinessObjectType? dynamicType, out string error ) 
		{
			error = null;
			if ( candidates.Count == 1 )
			{
				return candidates.First();
			}
			if( candidates.Count == 0 )
			{
				error = Resource.InvalidSyntax_CannotResolveBPInWhere;
			} 
			else if( dynamicType.HasValue ) // should be non-null if count > 1
			{
				return SelectProperty( candidates.FindAll( bp => bp.DynamicDataBusinessObjectType == dynamicType ), null, out error );
			}

			return null;
		}

		private static CommonBusinessObjectType? GetDynamicDataBusinessObjectType(System.Xml.XmlAttribute attribute)
		{
			if (attribute != null && Enum.TryParse<CommonBusinessObjectType>(attribute.Value, out var commonBusinessObjectType))
			{
				return commonBusinessObjectType;
			}
			return null;
		}

		/// <summary>
		/// Returns an empty string when no business property is set, so an unresolved condition
		/// drops out of the saved XML.
		/// </summary>
		public string ToXml(bool saveVariableValue, string valueReplacement = null)
		{
			// Casting this to a string is what was originally done... and I'm not sure why... since the enum should be the same as an int value
			// but we haven't seen an issue that requires changing this
			if (_businessProperty != null)
			{
				string value;
				// Saving keeps the variable marker; otherwise a supplied replacement is written in
				// place of the variable, and without one the stored value is written.
				if (saveVariableValue && _isValueVariable)
				{
					value = _variableValue.ToString();
				}
				else if (!saveVariableValue && _isValueVariable && valueReplacement != null)
				{
					value = NormalizeXmlValue(valueReplacement, true);
				}
				else
				{
					value = NormalizeXmlValue(_value, true);
				}

				// Enum fields are written as integers, which Enum.Parse accepts when the element
				// is read back.
				return $"<FormattingFilter BusinessObjectId=\"{_businessProperty.BusinessObjectMetadataId.ToString()}\" BusinessPropertyId=\"{_businessProperty.Id.ToString()}\" DynamicId=\"{_businessProperty.DynamicId}\" DynamicDataBusinessObjectType=\"{_businessProperty.DynamicDataBusinessObjectType.ToString()}\" OpenParenthesis=\"{((int)_openParenthesis).ToString()}\" Criterion=\"{((int)_criterion).ToString()}\" Value=\"{value}\" CloseParenthesis=\"{((int)_closeParenthesis).ToString()}\" Operand=\"{((int)_operand).ToString()}\" ConditionalFormattingId=\"{_businessProperty.ConditionalFormattingId.ToString()}\" />";
			}
			return string.Empty;
		}

		private static string NormalizeXmlValue(string newString, bool prepareForXmlMarkup)
			{
				if (!string.IsNullOrEmpty(newString))
				{
					if (prepareForXmlMarkup)
					{
						// "&" is escaped first so the entities added by later replacements are not
						// escaped again.
						newString = newString.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
					}
					else
					{
						// "&amp;" is decoded last, so "&amp;quot;" comes out as "&quot;" rather
						// than a quote.
						newString = newString.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
					}
				}
				return newString;
			}
	}
}
