/*
 * Builds the undo or redo screen tip text from a resource format string and the pending action's
 * description. A null parameter yields null.
 */
namespace LormeNix.Reporting.View.Converters;

using System;
using System.Globalization;
using System.Windows.Data;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Resources;

public class UndoDescriptionConverter : IValueConverter
{
	public object Convert(object value, Type targetType,
		object parameter, CultureInfo culture)
	{
		if (parameter == null)
		{
			return null;
		}

		UndoRedoAction action = value as UndoRedoAction;
		string[] formatList = ["UndoRedo_UndoNothingScreenTip", "UndoRedo_RedoNothingScreenTip",
			"UndoRedo_UndoScreenTipFormat", "UndoRedo_RedoScreenTipFormat"];
		// Bit 0 selects redo, based on a case-insensitive match with "REDO". Bit 1 is set when an
		// action exists. For example, redo with an action gives 1 | 2 = 3, the redo format.
		int index = (string.Compare(parameter.ToString(), "REDO", true) != 0) ? 0 : 1;
		string description = string.Empty;
		if (action != null)
		{
			description = action.Description;
			index |= 2;
		}

		string screenTip = ReportingResourceHelper.GetResourceString(formatList[index]);
		// Without an action, the description passed to the format is an empty string.
		return string.Format(culture, screenTip, description);
	}

	public object ConvertBack(object value, Type targetType,
		object parameter, CultureInfo culture)
	{
		return Binding.DoNothing;
	}
}
