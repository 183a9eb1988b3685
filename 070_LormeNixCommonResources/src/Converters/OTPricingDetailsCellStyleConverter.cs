/*
 * Picks a colour name for a cell in a WPF pricing details grid, using the cell's column header and
 * whether its row is the grid's last item. The binding must supply the cell, its row and a rows
 * presenter in that order, with the converter parameter "BaseStyle".
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace LormeNix.Common.Resources.Converters
{
	/// <summary>
	/// Converter for pricing details grid cell styling
	/// </summary>
	public class OTPricingDetailsCellStyleConverter : IMultiValueConverter
	{
		/// <summary>
		/// Converter method
		/// </summary>
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (parameter.ToString() == "BaseStyle")
			{
				if (values != null)
				{
					DataGridCell dataGridCell = values[0] as DataGridCell;
					string headerString = string.Empty;
					if (dataGridCell.Column.Header == null)
						headerString = string.Empty;
					else
						headerString = dataGridCell.Column.Header.ToString();
					DataGridRow dataGridRow = values[1] as DataGridRow;
					DataGridRowsPresenter dataGridRowsPresenter = values[2] as DataGridRowsPresenter;
					// The row's index is compared with the item count to find the last row: with 5
					// items, only index 4 satisfies index + 1 == count.
					int index = dataGridRow.GetIndex();
					int count = ItemsControl.ItemsControlFromItemContainer(dataGridRow).Items.Count;
					if (headerString == "Product Type" || headerString == "Material")
						return "DarkGray";
					else if (index + 1 == count)
					{
						// On the last row, these two columns get the darker shade and every other
						// column gets Peach.
						if (headerString == "Total Costs" || headerString == "Selling Price")
							return "DarkPeach";
						else if (headerString != "Product Type" && headerString != "Material")
							return "Peach";
					}
					else
					{
						// Rows other than the last are tinted only in these two columns.
						if (headerString == "Total Costs" || headerString == "Selling Price")
							return "Peach";
						return null;
					}
				}
			}
			else
				return null;
			return null;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new System.NotImplementedException();
		}
	}

}
