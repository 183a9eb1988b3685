using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Marks a property read-only based upon a program setting property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class ReadOnlyByProgramSettingAttribute : Attribute
	{

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the ReadOnlyByProgramSettingAttribute class.
		/// </summary>
		/// <param name="type">The type of the property, we want to read from.</param>
		/// <param name="name">The name of the property we want to refernce.</param>
		public ReadOnlyByProgramSettingAttribute(Type type, String name)
		{
			//setup defaults
			_type = type;
			// The type and name are stored unchecked; they are resolved wherever the attribute is
			// read.
			_name = name;
		}

		#endregion

		#region Properties

		private Type _type;

		/// <summary>
		/// Gets a reference of the type of the property that controls the read-only state.
		/// </summary>
		public Type PropertiesType
		{
			get { return _type; }
		}

		private String _name;

		/// <summary>
		/// Gets the name of the property that controls the read-only state.
		/// </summary>
		public String PropertyName
		{
			get { return _name; }
		}
		#endregion
	}
}
