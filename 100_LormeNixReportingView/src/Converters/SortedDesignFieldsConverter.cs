/*
 * Shows dataset fields sorted by their full display name when the designer setting asks for
 * alphabetical order. Otherwise the collection passes through unchanged. The setting is read each
 * time a conversion runs.
 */
namespace LormeNix.Reporting.View.Converters;

using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

[ValueConversion(typeof(IEnumerable<DesignField>), typeof(IEnumerable<DesignField>))]
public class SortedDesignFieldsConverter : IValueConverter
{
	public object Convert(object value, Type targetType,
		object parameter, CultureInfo culture)
	{
		if (value is IEnumerable<DesignField> fieldList &&
			ReportDesignerSettings.Instance.SortDataSetFieldsAlphabetically)
		{
			// The fields are copied into a new list, so the sorted view is a snapshot. Later
			// changes to the source collection show only after the binding converts again.
			return new ListCollectionView(new List<DesignField>(fieldList))
			{
				SortDescriptions =
					{ new SortDescription( "FullDisplayName", ListSortDirection.Ascending )  }
			};
		}

		return value;
	}

	public object ConvertBack(object value, Type targetType,
		object parameter, CultureInfo culture)
	{
		return Binding.DoNothing;
	}
}
