using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	/// Converts between the selected <see cref="FlowListDirectionEnum"/>
	/// and its displayed String value.
	/// </summary>
	/// <remarks>
	/// We use a custom converter, instead of implementing the standard
	/// ToString and FromString methods on the enumeration so that we can
	/// easily localize the string.
	/// </remarks>
	internal class FlowListFlowDirectionConverter : BaseNamedValueConverter
	{
		/// <summary>
		/// The LeftToRight value is paired with a key ending in LeftRight, not LeftToRight, so
		/// renaming either one must keep that key as it is in the resources.
		/// </summary>
		private static readonly StandardValuesCollection _standardValues = CreateLocalizedObjectStandardValues(new object[,]
			                                                  {
				                                                  {
					                                                  FlowListDirectionEnum.LeftRight,
					                                                  "DesignerModel_FlowListDirectionEnum_LeftRight"
				                                                  },
				                                                  {
					                                                  FlowListDirectionEnum.TopDown,
					                                                  "DesignerModel_FlowListDirectionEnum_TopDown"
				                                                  },
				                                                  {
					                                                  FlowListDirectionEnum.TopDownFill,
					                                                  "DesignerModel_FlowListDirectionEnum_TopDownFill"
				                                                  }
			                                                  });

		/// <summary>
		/// Returns a collection of standard values for the direction enumeration.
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
			// The context is not used.
			return _standardValues;
		}
	}
}
