/*
 * Turns a binding value into a bool for enabling a button: a list counts when it has entries, and
 * any other value counts when it is not null.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace LormeNix.Projects.UI.Dialogs.ManageVariables
{
	public class VariableValueEnableButtonConverter : IValueConverter
	{		
		#region IValueConverter Members

		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
			IList _list = value as IList;
			if (_list != null)
				return _list.Count > 0;
			else
				return value != null;
		}

		/// <summary>
		/// The converter is one-way only.
		/// </summary>
		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException ();
        }

        #endregion
    }
}
