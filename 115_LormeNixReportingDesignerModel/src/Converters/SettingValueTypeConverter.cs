using System;
using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.ReportEngine.Integration;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	///  Converts between the selected <see cref="SettingValueType"/>
	///  and its displayed String value.
	/// </summary>
	/// <remarks>
	///  We use a custom converter, instead of implementing the standard
	///  ToString and FromString methods on the enumeration so that we can
	///  easily localize the string.
	/// </remarks>
	internal class SettingValueTypeConverter : BaseNamedValueConverter
	{
		/// <summary>
		/// The rows give the drop-down order, from String through DataProvider.
		/// </summary>
		private static readonly StandardValuesCollection _standardValues =
			 CreateLocalizedObjectStandardValues(new object[,]
				 {
					 {
						  SettingValueType.String,
						  "DesignerModel_SettingValueType_String"
					  },
					 {SettingValueType.Boolean, "DesignerModel_SettingValueType_Boolean"},
					 {SettingValueType.Integer, "DesignerModel_SettingValueType_Integer"},
					 {SettingValueType.Real, "DesignerModel_SettingValueType_Real"},
					 {SettingValueType.Length, "DesignerModel_SettingValueType_Length"},
					 {SettingValueType.Color, "DesignerModel_SettingValueType_Color"},
					 {SettingValueType.Font, "DesignerModel_SettingValueType_Font"},
					 {SettingValueType.RSize, "DesignerModel_SettingValueType_RSize"},
					 {
						  SettingValueType.DateTime,
						  "DesignerModel_SettingValueType_DateTime"
					  },
					 {
						  SettingValueType.DataProvider,
						  "DesignerModel_SettingValueType_DataProvider"
					  },
				 });


		/// <summary>
		///  Returns a collection of standard values for the setting value type enumeration.
		/// </summary>
		/// <param name="context">A formatter context. This object can be used
		///  to extract additional information about the environment this converter
		///  is being invoked from. This can be null, so you should always check.
		///  Also, properties on the context object may also return null.</param>
		/// <returns>Returns a <see cref="StandardValuesCollection"/> that holds a
		///  list of <see cref="NamedSelectFromValue"/> items.</returns>
		public override StandardValuesCollection GetStandardValues(
			 ITypeDescriptorContext context)
		{
			return _standardValues;
		}

		/// <summary>
		/// Gets the localized form of the name associated with the
		/// specified <see cref="SettingValueType" />.
		/// </summary>
		/// <param name="valueType">The type whose localized name is required.</param>
		/// <returns>The name of the <see cref="SettingValueType" />
		/// in the local format.</returns>
		public static string GetLocalizedName(SettingValueType valueType)
		{
			// The items are tested with as rather than cast, so anything in the collection that is
			// not a NamedSelectFromValue is skipped instead of throwing.
			foreach (object item in _standardValues)
			{
				NamedSelectFromValue value = item as NamedSelectFromValue;
				// The first matching entry wins. A value missing from the table drops through to
				// the enum's own name.
				if (value != null && (SettingValueType)value.Value == valueType)
				{
					return value.Name;
				}
			}

			// fall back to the enumeration's own name
			return valueType.ToString();
		}
	}
}
