using System.ComponentModel;

using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	/// Converts between the selected <see cref="CornerStyle"/>
	/// and its displayed String value.
	/// </summary>
	/// <remarks>
	/// We use a custom converter, instead of implementing the standard
	/// ToString and FromString methods on the enumeration so that we can
	/// easily localize the string.
	/// </remarks>
	internal class CornerStyleConverter : BaseNamedValueConverter
	{
		/// <summary>
		/// The collection is built once when the type initializes. Its rows give the drop-down
		/// order, from Regular through Scalloped.
		/// </summary>
		private static readonly StandardValuesCollection _standardValues = CreateLocalizedObjectStandardValues(new object[,]
            {
                {CornerStyle.Regular, "DesignerModel_CornerStyle_Regular"},
                {CornerStyle.Filleted, "DesignerModel_CornerStyle_Filleted"},
                {CornerStyle.Chamfered, "DesignerModel_CornerStyle_Chamfered"},
                {CornerStyle.Scalloped, "DesignerModel_CornerStyle_Scalloped"},
            });

		/// <summary>
		/// Returns a collection of standard values for the corner style.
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
			// The context is ignored. The same four choices are offered whatever element is being
			// edited.
			return _standardValues;
		}
	}
}
