/*
 * Turns a searchable result-set item type into localized tooltip text by mapping each of three
 * kinds to a fixed resource key.
 */
namespace LormeNix.Reporting.View.Converters
{
	using System;
	using System.Globalization;
	using System.Windows.Data;
	using LormeNix.Reporting.DesignerModel.Helpers;
	using LormeNix.Reporting.Resources;

	public class SearchableItemTypeToToolTipTextConverter : IValueConverter
	{
		#region IValueConverter Members
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			DesignerUtility.ResultSetSearchableItemType itemType;
			// The value may be the enum itself or anything whose string parses as one, such as
			// "Field" or its number; null or unparsable input returns null.
			if (value is DesignerUtility.ResultSetSearchableItemType)
				itemType = (DesignerUtility.ResultSetSearchableItemType) value;
			else if (value == null || !Enum.TryParse(value.ToString(), out itemType))
				return null;

			string resourceKey = null;
			// A value outside the three cases leaves the key null, so the result is null rather
			// than text.
			switch(itemType)
			{
				case DesignerUtility.ResultSetSearchableItemType.ResultSet:
					resourceKey = "FindResultSet_ResultType_ResultSet";
					break;
				case DesignerUtility.ResultSetSearchableItemType.Field:
					resourceKey = "FindResultSet_ResultType_Field";
					break;
				case DesignerUtility.ResultSetSearchableItemType.QueryParameter:
					resourceKey = "FindResultSet_ResultType_QueryParam";
					break;
			}

			if(resourceKey != null)
				return ReportingResourceHelper.GetResourceString(resourceKey);
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
		#endregion
	}
}
