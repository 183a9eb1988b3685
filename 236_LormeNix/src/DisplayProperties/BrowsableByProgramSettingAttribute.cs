using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Shows or hides a property based upon a program setting property.
	/// </summary>
	/// 
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class BrowsableByProgramSettingAttribute : Attribute
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the BrowsableByProgramSettingAttribute class.
		/// </summary>
		/// <param name="type">The type of the property, we want to read from.</param>
		/// <param name="name">The name of the property we want to refernce.</param>
		public BrowsableByProgramSettingAttribute(Type type, String name)
		{
			// The type and name are stored unchecked; they are resolved wherever the attribute is
			// read.
			_type = type;
			_name = name;
		}

		#endregion

		#region Properties

		private Type _type;

		/// <summary>
		/// Gets a reference of the type of the property that controls the browsable state.
		/// </summary>
		public Type PropertiesType
		{
			get { return _type; }
		}

		private String _name;

		/// <summary>
		/// Gets the name of the property that controls the browsable state.
		/// </summary>
		public String PropertyName
		{
			// Names the setting property on PropertiesType that controls visibility.
			get { return _name; }
		}
		#endregion 
	}
}
