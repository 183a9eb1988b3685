namespace LormeNix.Reporting.ReportEngine.Attributes
{
    using System;

	/// <summary>
	/// Applied to a <see cref="ReportCreator"/> decendent to expose a query parameter.
	/// 
	/// Multiple attributes may be applied to the same class, one for each query parameter.
	/// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class QueryParameterAttribute : Attribute
    {
		#region Constructors

		/// <summary>
		/// Constructs a QueryParameterAttribute for use if no displayNameResourceKey is specified. The query 
		/// parameter is added without a sort orderd resource key.
		/// </summary>
		/// <param name="name">The name of the query parameter being exposed.</param>
		/// <param name="descriptionResourceKey">The localization key for the description of the query parameter being added</param>
		public QueryParameterAttribute( string name, string descriptionResourceKey )
			: this(name, descriptionResourceKey, null, default(int), null)
        {
		}

		/// <summary>
		/// Constructs a QueryParameterAttribute for use if no sort order is specified. The query 
		/// parameters will be in the specified sort order.
		/// </summary>
		/// <param name="name">The name of the query parameter being exposed.</param>
		/// <param name="descriptionResourceKey">The localization key for the description of the query parameter being added</param>
		/// <param name="displayNameResourceKey">The localization key for the display name of the query parameter being added</param>
		public QueryParameterAttribute( string name, string descriptionResourceKey, string displayNameResourceKey )
			: this(name, descriptionResourceKey, displayNameResourceKey, default(int), null)
        {
		}

		/// <summary>
		/// Constructs a QueryParameterAttribute for use if no expected type is specified. The query parameters  
		/// will be in the specified sort order.
		/// </summary>
		/// <param name="name">The name of the query parameter being exposed.</param>
		/// <param name="descriptionResourceKey">The localization key for the description of the query parameter being added</param>
		/// <param name="displayNameResourceKey">The localization key for the display name of the query parameter being added</param>
		/// <param name="sortOrder">Sort order of the query parameter being exposed.</param>
		public QueryParameterAttribute( string name, string descriptionResourceKey, string displayNameResourceKey, int sortOrder )
			: this(name, descriptionResourceKey, displayNameResourceKey, sortOrder, null)
		{
		}

		/// <summary>
		/// Intializes the query parameter.
		/// </summary>
		/// <param name="name">The name of the query parameter being exposed.</param>
        /// <param name="descriptionResourceKey">The localization key for the description of the query parameter being added</param>
        /// <param name="displayNameResourceKey">The localization key for the display name of the query parameter being added</param>
        /// <param name="sortOrder">Sort order of the query parameter being exposed.</param>
		/// <param name="expectedType">(Optional) The expected type being passed to the query parameter.</param>
		public QueryParameterAttribute(string name, string descriptionResourceKey, string displayNameResourceKey, int sortOrder, Type expectedType )
		{
			this._name	= name;
			this._descriptionResourceKey = descriptionResourceKey;
            
			// A whitespace-only display name key is stored as null, so HasDisplayNameKey and
			// DisplayNameResourceKey agree.
			if (string.IsNullOrWhiteSpace(displayNameResourceKey)) // Set to null if empty string.
				this._displayNameResourceKey = null;
            else
				this._displayNameResourceKey = displayNameResourceKey;

			// The shorter constructors pass default(int), which is 0, so the field's int.MinValue
			// initialiser never survives construction.
			this._sortOrder = sortOrder;
			// A null expected type becomes typeof(object), so ExpectedType is never null.
			this._expectedType = expectedType == null ? typeof(object) : expectedType;
		}
		#endregion //Constructors

		#region Public Members

		/// <summary>
		/// Gets the name of the query parameter.
		/// </summary>
		/// <value>The name of the query parameter.</value>
		public string Name { get { return _name; } }
        /// <summary>
        /// Checks to see if the key for the display name is valid or not.
        /// </summary>
        public bool HasDisplayNameKey { get { return !string.IsNullOrWhiteSpace(_displayNameResourceKey); } }
        /// <summary>
        /// Gets the resource key for the display name of the query parameter.
        /// </summary>
		public string DisplayNameResourceKey { get { return _displayNameResourceKey; } }
		/// <summary>
		/// Gets the resource key for the description of the query parameter.
		/// </summary>
		/// <value>The resource key for the description of the query parameter.</value>
		public string DescriptionResourceKey { get { return _descriptionResourceKey; } }
		/// <summary>
		/// Gets the sort order for this query parameter.
		/// </summary>
		/// <value>The sort order.</value>
		public int SortOrder { get { return _sortOrder; } }
		/// <summary>
		/// Gets the expected type that the ReportCreator will receive.
		/// </summary>
		/// <value>The expected type that the ReportCreator will receive.</value>
		/// <remarks>The default value for this property may be specified in the 
		/// constructor parameter <c>expectedType</c>.
		/// If no value is supplied, the property value will default to 
		/// typeof(object).  This can imply that any parameter type may be specified.
		/// </remarks>
		public Type ExpectedType { get { return _expectedType; } }
		/// <summary>
		/// Gets or sets the default value associated with the parameter.
		/// </summary>
		/// <value>The default value as a string.</value>
		/// <remarks>If this value is not supplied in the class definition it must 
		/// be supplied when the query parameter is registered.  This means that 
		/// the default initialization value will be determined by the recipient 
		/// of the parameter.  Use of this property should be in tandem with the 
		/// <see cref="IsRequired"/> flag.</remarks>
		public string DefaultValue { get { return _defaultValue; } set { _defaultValue = value; } }
		/// <summary>
		/// Gets or sets the initial value associated with the parameter.
		/// </summary>
		/// <value>The initial value as a string.</value>
		/// <remarks>If this value is not supplied in the class definition it must 
		/// be supplied when the query parameter is registered.  This means that 
		/// the default initialization value will be determined by the recipient 
		/// of the parameter.  Use of this property should be in tandem with the 
		/// <see cref="IsRequired"/> flag.</remarks>
		public string InitialValue { get { return _initialValue; } set { _initialValue = value; } }
		/// <summary>
		/// Gets or sets the valid values associated with the parameter.
		/// </summary>
		/// <value>An array of <see cref="System.String"/> representing the 
		/// valid values allowed by the parameter.</value>
		/// <remarks>If this value is not supplied in the class definition it must 
		/// be supplied when the query parameter is registered.  This means that 
		/// the default initialization value will be determined by the recipient 
		/// of the parameter.  Use of this property should be in tandem with the 
		/// <see cref="IsRequired"/> flag.</remarks>
		public string[] ValidValues { get { return _validValues; } set { _validValues = value; } }
		/// <summary>
		/// Gets or sets the flag that indicates whether or not this parameter is required.
		/// </summary>
		/// <value><c>True</c> indicates that the paremter is required and a default 
		/// value should be supplied. <c>False</c> indicates that the parameter is 
		/// optional.</value>
		public bool IsRequired { get { return _isRequired; } set { _isRequired = value; } }
		/// <summary>
		/// The raw string is kept as given even when it does not parse as a Guid.
		/// </summary>
		public string ValueListGuid 
		{
			get { return _valueListIdAsString; }
			set 
			{ 
				_valueListIdAsString = value; 
				// If parsing fails, TryParse sets ValueListId to Guid.Empty, clearing any earlier
				// id; null also gives Guid.Empty.
				Guid.TryParse(value, out _valueListId); 
			}
		}
		/// <summary>
		/// Read-only; it changes only through the ValueListGuid setter.
		/// </summary>
		public Guid ValueListId { get { return _valueListId; } }
		public string ValueListConfig { get { return _valueListConfig; } set { _valueListConfig = value; } }

		#endregion //Public Members
		#region Private Members

		/// <summary>
		/// Name and description key are stored without checks, so they may be null.
		/// </summary>
		string _name = null;
        /// <summary>
        /// The resource key for the description of the query parameter.
        /// </summary>
        string _descriptionResourceKey = null;
        /// <summary>
        /// The displayable name (as opposed to the machine name) of the query parameter.
        /// </summary>
        string _displayNameResourceKey = null;
        /// <summary>
        /// The sort order for this query parameter.
        /// </summary>
        int _sortOrder = int.MinValue;
        /// <summary>
        /// The expected type that the ReportCreator will receive.
        /// </summary>
        Type _expectedType = null;
        /// <summary>
        /// The default value as a string.
        /// </summary>
        string _defaultValue = null;
        /// <summary>
        /// The initial value as a string.
        /// </summary>
        string _initialValue = null;
        /// <summary>
        /// An array of <see cref="System.String"/> representing the valid values allowed by the parameter.
        /// </summary>
        string[] _validValues = null;
        /// <summary>
        /// The flag that indicates whether or not this parameter is required.
        /// </summary>
        bool _isRequired = false;
        /// <summary>
        /// Unique guid that corresponds to the value list that has been associated to this as a way to limit to it's inputs.
        /// </summary>
        Guid _valueListId = Guid.Empty;
        /// <summary>
        /// Schema (a string value) that is passed into the value list in case it does not have all the contextual information.
        /// </summary>
        string _valueListConfig = null;

        /// <summary>
        /// String representation of the ValueListGuid to be put into a GuidLabel.
        /// </summary>
        string _valueListIdAsString = null;
        #endregion //Private Members
    }

    /// <summary>
    /// Applied to a ReportCreator and specifies the Message in the Report Creator resx file used to localize the methods of a ReportCreator.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ReportingResourceLocalizerAttribute : Attribute
    {
	
    }
}
