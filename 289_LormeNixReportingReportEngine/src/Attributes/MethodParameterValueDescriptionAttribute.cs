using System;

namespace LormeNix.Reporting.ReportEngine.Attributes
{
	/// <summary>
	/// Specify a method parameter value and the corresponding resource key used to display a localized description of the value.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter, AllowMultiple=true)]
	public sealed class MethodParameterValueDescriptionAttribute : Attribute
	{
		/// <summary>
		/// The value that is displayed to the user in the expression designer.  This is in the localizable language of the user.
		/// </summary>
		public string DisplayValue	{ get { return _displayValue; } }

		/// <summary>
		/// The value that is written to disk in the template (.rpr) file that represents this expression.  This is in English.
		/// </summary>
		public string ExpressionValue { get { return _exprValue; } }

		/// <summary>
		/// A key to a resource string that has the localized text for the method description.
		/// </summary>
		public string DescriptionKey { get { return _descriptionKey; } }

		/// <summary>
		/// Constructs a MethodParameterValueDescriptionAttribute using the specified values.
		/// </summary>
		/// <param name="exprValue">The value that is written to disk in the template (.rpr) file </param>
		public MethodParameterValueDescriptionAttribute(string exprValue) 
			: this(exprValue, null, null) 
		{}

		/// <summary>
		/// Constructs a MethodParameterValueDescriptionAttribute using the specified values.
		/// </summary>
		/// <param name="exprValue">The value that is written to disk in the template (.rpr) file.</param>
		/// <param name="descriptionKey">The resource key used to look up the description of the value.</param>
		public MethodParameterValueDescriptionAttribute(string exprValue, string descriptionKey)
			: this(exprValue, descriptionKey, null)
		{ }

		/// <summary>
		/// Constructs a MethodParameterValueDescriptionAttribute using the specified values.
		/// </summary>
		/// <param name="exprValue">The value that is written to disk in the template (.rpr) file.</param>
		/// <param name="descriptionKey">The resource key used to look up the description of the value.</param>
		/// <param name="displayValue">The value that's displayed in the designer.</param>
		public MethodParameterValueDescriptionAttribute(string exprValue, string descriptionKey, string displayValue)
		{ 
			_exprValue = exprValue;
			// A blank or whitespace description key becomes String.Empty, so DescriptionKey is
			// never null.
			_descriptionKey = string.IsNullOrWhiteSpace(descriptionKey) ? string.Empty : descriptionKey;  
			// A blank display value falls back to the expression value, so the designer shows the
			// stored value. For example ("Yes", null, " ") displays "Yes".
			_displayValue = string.IsNullOrWhiteSpace(displayValue) ? _exprValue : displayValue;
		}

		#region Private Members

		/// <summary>
		/// These initial nulls are always overwritten by the constructor.
		/// </summary>
		string _displayValue = null;
		string _exprValue = null;
		string _descriptionKey = null;
		#endregion //Private Members
	}
}
