namespace LormeNix.Reporting.View.Converters;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;

/// <summary>
/// Shows an element only next to the last column or row of its table or matrix, gated by the
/// boolean rules in values 1 and up.
/// </summary>
public class LastInTableVisibilityConverter : IMultiValueConverter
{
	/// <summary>
	/// Null arguments or an empty collection count as not last.
	/// </summary>
	private static bool IsLastInCollection<T>(IList<T> collection, T item)
	{
		return item == null || collection == null || collection.Count <= 0 ? false : collection[collection.Count - 1].Equals(item);
	}

	public object Convert(object[] values, Type targetType,
		object parameter, CultureInfo culture)
	{
		if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
		{
			return false;
		}

		//  Value 0: Column or Row we are evaluting.
		//  Value 1: Header visibility rule. Show in all rows if the column is a header;
		//           Hide in all rows if the column is not a header
		//  Value 2: Footer visibility rule. Show in all rows if the column is a footer;
		//           Hide in all rows if the column is not a footer
		//  Value 3: Show or Hide in all rows. This will override the header and footer
		//           settings.
		if (targetType == typeof(Visibility) && values.Length > 0)
		{
			bool showDetails = true;
			if (values.Length > 1)
			{
				// If the parameter is specified, the ignore the fields in the parameter. 
				// Otherwise, perform this check as normal.
				List<bool> valuesToIgnore = ParseParameter(parameter);
				for (int i = 1; i < values.Length; i++)
				{
					// A parameter token makes the rule match against that expected value; without
					// one the value must be true. E.g. parameter "false" with values[1] false
					// passes.
					if (i - 1 < valuesToIgnore.Count)
					{
						// Every rule value must be a bool; any other value throws on the cast.
						showDetails &= (bool)values[i] == valuesToIgnore[i - 1];
					}
					else
					{
						showDetails &= (bool)values[i];
					}
				}
			}

			if (showDetails)
			{
				bool isLast;
				if (values[0] is DesignTableColumn columnObject)
				{
					// Assumes the item's parent is the matching table, table part or matrix type;
					// another parent throws on the cast.
					isLast = IsLastInCollection(((DesignTable)columnObject.DesignParent).Columns, columnObject);
				}
				else if (values[0] is DesignTableRow rowObject)
				{
					isLast = IsLastInCollection(((DesignTablePart)rowObject.DesignParent).TableRows, rowObject);
				}
				else if (values[0] is DesignMatrixColumn matColumnObject)
				{
					isLast = IsLastInCollection(((DesignMatrix)matColumnObject.DesignParent).MatrixColumns, matColumnObject);
				}
				else if (values[0] is DesignMatrixRow matRowObject)
				{
					isLast = IsLastInCollection(((DesignMatrix)matRowObject.DesignParent).MatrixRows, matRowObject);
				}
				else
				{
					isLast = false;
				}

				if (isLast)
				{
					return Visibility.Visible;
				}
			}

			return Visibility.Collapsed;
		}

		return Binding.DoNothing;
	}

	/// <summary>
	/// Only the evaluated item is passed back; the rule bindings are left unchanged.
	/// </summary>
	public object[] ConvertBack(object value, Type[] targetTypes,
		object parameter, CultureInfo culture)
	{
		object[] result = new object[targetTypes.Length];
		for (int i = 1; i < result.Length; i++)
		{
			result[i] = Binding.DoNothing;
		}

		if (targetTypes.Length > 0)
		{
			result[0] = value;
		}

		return result;
	}

	/// <summary>
	/// Tokens that don't parse as booleans are dropped, which shifts the following tokens onto
	/// earlier rule positions.
	/// </summary>
	private static List<bool> ParseParameter(object parameter)
	{
		List<bool> values = [];
		string parameterObject = parameter as string;
		if (parameterObject != null)
		{
			string[] paramList = parameterObject.Split(';');

			foreach (string param in paramList)
			{
				bool outValue;
				if (bool.TryParse(param, out outValue))
				{
					values.Add(outValue);
				}
			}
		}

		return values;
	}
}
