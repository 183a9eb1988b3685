using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	/// Converts between the selected <see cref="SettingAndParameterMode"/>
	/// and its displayed String value.
	/// </summary>
	/// <remarks>
	/// We use a custom converter, instead of implementing the standard
	/// ToString and FromString methods on the enumeration so that we can
	/// easily localize the string.
	/// </remarks>
	internal class SettingAndParameterModeConverter : BaseNamedValueConverter
	{
		/// <summary>
		/// Only two modes are offered, and they are listed with Extended first.
		/// </summary>
		private static readonly StandardValuesCollection _standardValues = CreateLocalizedObjectStandardValues(new object[,]
			                                                  {
				                                                  {
					                                                  SettingAndParameterMode.Extended,
					                                                  "DesignerModel_SettingAndParameterMode_Extended"
				                                                  },
				                                                  {
					                                                  SettingAndParameterMode.Legacy,
					                                                  "DesignerModel_SettingAndParameterMode_Legacy"
				                                                  },
			                                                  });

		/// <summary>
		/// Returns a collection of standard values for SettingAndParameterMode.
		/// </summary>
		/// <param name="context">A formatter context. This object can be used
		/// to extract additional information about the environment this converter
		/// is being invoked from. This can be null, so you should always check.
		/// Also, properties on the context object may also return null.</param>
		/// <returns>Returns a <see cref="StandardValuesCollection"/> that holds a
		/// list of <see cref="NamedSelectFromValue"/> items.</returns>
		public override StandardValuesCollection GetStandardValues(
												ITypeDescriptorContext context)
		{
			// The context is not consulted, so every element sees both modes.
			return _standardValues;
		}
	}
}
