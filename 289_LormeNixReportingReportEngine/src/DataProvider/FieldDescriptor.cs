namespace LormeNix.Reporting.ReportEngine.DataProvider
{
	using System;

	/// <summary>
	/// Describes a data field.
	/// </summary>
	public class FieldDescriptor
	{
		/// <summary>
		/// Gets or sets the field name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return _name; }
			internal set { _name = value; }
		}

		/// <summary>
		/// Gets or sets the field path.
		/// </summary>
		/// <value>The data field.</value>
		public string DataField
		{
			get { return _dataField; }
			internal set { _dataField = value; }
		}

		/// <summary>
		/// Gets or sets the field value.
		/// </summary>
		/// <value>The value.</value>
		public string Value
		{
			get { return _value; }
			internal set { _value = value; }
		}

		/// <summary>
		/// Gets or sets the type code of the field.
		/// </summary>
		/// <value>The type.</value>
		public TypeCode Type
		{
			get { return _type; }
			internal set { _type = value; }
		}

		/// <summary>
		/// Gets or sets the name of the type.
		/// </summary>
		/// <value>The name of the type.</value>
		public string TypeName
		{
			get { return _typeName; }
			internal set { _typeName = value; }
		}

		/// <summary>
		/// Gets or sets the display path of the field.
		/// </summary>
		/// <value>The full display path.</value>
		public string FullDisplayName
		{
			get { return _fullDisplayName; }
			internal set { _fullDisplayName = value; }
		}

		/// <summary>
		/// Gets or sets the display name of the field.
		/// </summary>
		/// <value>The display name.</value>
		public string DisplayName
		{
			get { return _displayName; }
			internal set { _displayName = value; }
		}

		/// <summary>
		/// Gets or sets the description of the field.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get { return _description; }
			internal set { _description = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldDescriptor"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		internal FieldDescriptor(string name)
		{
			_name = name;
		}

		#region Member Variables
		/// <summary>
		/// Holds the name of the field.
		/// </summary>
		string _name;

		/// <summary>
		/// Holds the path to the field.
		/// </summary>
		string _dataField;

		/// <summary>
		/// Holds the field value.
		/// </summary>
		string _value;

		/// <summary>
		/// Holds the data type.
		/// </summary>
		TypeCode _type;

		/// <summary>
		/// Holds the name of the type.
		/// </summary>
		string _typeName;

		/// <summary>
		/// Holds the display friendly path to the field.
		/// </summary>
		string _fullDisplayName;

		/// <summary>
		/// Holds the display friendly field name.
		/// </summary>
		string _displayName;

		/// <summary>
		/// Holds the description of the field.
		/// </summary>
		string _description;
		#endregion


	}
}
