using System;
using System.ComponentModel;
using System.ComponentModel.Design;

using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	///  Converts between the selected <see cref="DataElementOutputEnum"/>
	///  and its displayed String value.
	/// </summary>
	/// <remarks>
	///  We use a custom converter, instead of implementing the standard
	///  ToString and FromString methods on the enumeration so that we can
	///  easily localize the string.
	/// </remarks>
	internal class DataElementOutputConverter : ExpressionStandardListConverter
	{
		/// <summary>
		/// Used for the detail output of a table and for matrix cell output, where Auto is not
		/// offered.
		/// </summary>
		private static readonly StandardValuesCollection _noAutoStandardValues =
			 CreateLocalizedObjectStandardValues(new object[,]
				 {
					 {DataElementOutputEnum.Output, "DesignerModel_DataElementOutputEnum_Output"},
					 {DataElementOutputEnum.NoOutput, "DesignerModel_DataElementOutputEnum_NoOutput"}
				 });

		/// <summary>
		/// Used as the fallback whenever no more specific rule below matches, including when the
		/// context is null.
		/// </summary>
		private static readonly StandardValuesCollection _defaultStandardValues =
			 CreateLocalizedObjectStandardValues(new object[,]
				 {
					 {DataElementOutputEnum.Auto, "DesignerModel_DataElementOutputEnum_Auto"},
					 {DataElementOutputEnum.Output, "DesignerModel_DataElementOutputEnum_Output"},
					 {DataElementOutputEnum.NoOutput, "DesignerModel_DataElementOutputEnum_NoOutput"}
				 });

		/// <summary>
		/// Offered for groupings only. It drops Auto but adds ContentsOnly.
		/// </summary>
		private static readonly StandardValuesCollection _groupingStandardValues =
			 CreateLocalizedObjectStandardValues(new object[,]
				 {
					 {DataElementOutputEnum.Output, "DesignerModel_DataElementOutputEnum_Output"},
					 {DataElementOutputEnum.NoOutput, "DesignerModel_DataElementOutputEnum_NoOutput"},
					 {
						  DataElementOutputEnum.ContentsOnly,
						  "DesignerModel_DataElementOutputEnum_ContentsOnly"
					  }
				 });

		/// <summary>
		/// The widest set, with all four choices. It is given to lists, rectangles and their
		/// subclasses.
		/// </summary>
		private static readonly StandardValuesCollection _listAndPanelStandardValues =
			 CreateLocalizedObjectStandardValues(new object[,]
				 {
					 {DataElementOutputEnum.Auto, "DesignerModel_DataElementOutputEnum_Auto"},
					 {DataElementOutputEnum.Output, "DesignerModel_DataElementOutputEnum_Output"},
					 {DataElementOutputEnum.NoOutput, "DesignerModel_DataElementOutputEnum_NoOutput"},
					 {
						  DataElementOutputEnum.ContentsOnly,
						  "DesignerModel_DataElementOutputEnum_ContentsOnly"
					  }
				 });

		/// <summary>
		///  Returns a collection of standard values for the data element output enumeration.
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
			// With no context or no instance, the caller falls through to the default set.
			if (context != null && context.Instance != null)
			{
				// The checks below compare exact types, except for the list and rectangle test,
				// which also matches subclasses. A subclass of DesignTable, DesignMatrixCell or
				// DesignGrouping therefore gets the default set.
				Type instanceType = context.Instance.GetType();

				if (instanceType == typeof (DesignTable))
				{
					// This reads context.PropertyDescriptor without a null check, so it depends on
					// the property descriptor being set whenever the instance is a table.
					if (context.PropertyDescriptor.Name == "DetailDataElementOutput")
						return _noAutoStandardValues;
					return _defaultStandardValues;
				}

				// Only the CellDataElementOutput property of a matrix cell loses Auto. Its other
				// properties keep the default set.
				if (instanceType == typeof (DesignMatrixCell))
				{
					if (context.PropertyDescriptor.Name == "CellDataElementOutput")
						return _noAutoStandardValues;
					return _defaultStandardValues;
				}
				// Groupings never get Auto, whatever the property.
				if (instanceType == typeof (DesignGrouping))
					return _groupingStandardValues;
				// The test is made with IsAssignableFrom so that derived list and rectangle types
				// are included.
				if (typeof (DesignList).IsAssignableFrom(instanceType) ||
				    typeof (DesignRectangle).IsAssignableFrom(instanceType))
					return _listAndPanelStandardValues;
				// Any other instance type falls back to Auto, Output and NoOutput.
				return _defaultStandardValues;
			}
			return _defaultStandardValues;
		}
	}
}
