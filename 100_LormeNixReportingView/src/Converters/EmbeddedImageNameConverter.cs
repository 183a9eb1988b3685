/*
 * Turns a bound design item into the list of embedded image names of the report that owns it. The
 * binding is one way, because ConvertBack writes nothing back.
 */
namespace LormeNix.Reporting.View.Converters;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;

internal class EmbeddedImageNameConverter : IValueConverter
{
	public object Convert(object value, Type targetType,
		object parameter, CultureInfo culture)
	{
		// An empty list comes back when the value is not an ObservableItem or when no owning
		// report is found, so the target gets an empty list instead of null.
		List<string> result = [];
		ObservableItem observable = value as ObservableItem;
		if (observable != null)
		{
			// Get the report so we can get the image list
			ObservableItem owner = null;
			DesignReport owningReport = null;
			// The item can be the report itself. Otherwise the report is looked up among its
			// ancestors.
			if (observable is DesignReport)
			{
				owningReport = observable as DesignReport;
			}
			else if (observable.TryFindAncestor(typeof(DesignReport), out owner))
			{
				owningReport = owner as DesignReport;
			}

			if (owningReport != null)
			{
				foreach (DesignEmbeddedImage image in owningReport.EmbeddedImages)
				{
					result.Add(image.Name);
				}
			}
		}

		return result;
	}

	public object ConvertBack(object value, Type targetType,
		object parameter, CultureInfo culture)
	{
		return Binding.DoNothing;
	}
}
