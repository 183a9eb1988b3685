/*
 * Chooses a grid cell template from the data type of the row's VariableValue constant and looks up
 * the template name in the container's resources. Formula constants use the Boolean template when
 * their declared type is Boolean and the text template otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities;

namespace LormeNix.Projects.UI.Dialogs.ManageVariables
{
	public class VariableValuesTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			string templateName;

			EditGridCellData data = item as EditGridCellData;
			// Items that are not edit cells, and rows that are not VariableValue, get no template.
			if (data == null)
				return null;

			VariableValue variableValue = data.RowData.Row as VariableValue;
			if (variableValue == null)
				return null;

			DataType dataType = variableValue.Constant.DataType;
			switch (dataType)
			{
				case DataType.Boolean:
					templateName = "BooleanCellTemplate";
					break;
				case DataType.Currency:
					templateName = "CurrencyCellTemplate";
					break;
				case DataType.Date:
					templateName = "DateCellTemplate";
					break;
				case DataType.Length:
					templateName = "LengthCellTemplate";
					break;
				case DataType.Numeric:
					templateName = "NumericCellTemplate";
					break;
				case DataType.Percentage:
					templateName = "PercentageCellTemplate";
					break;
				case DataType.SelectionList:
					templateName = "SelectionListCellTemplate";
					break;
				case DataType.Text:
					templateName = "TextCellTemplate";
					break;
                case DataType.Formula:
                    templateName = variableValue.Constant.Formula.DeclaredDataType.Equals(DataType.Boolean) ? "BooleanCellTemplate" : "TextCellTemplate";
                    break;
                default:
					templateName = null;
					break;
			}

			// FindResource searches upward from the container, so each template name must be
			// defined in a resource dictionary reachable from the grid cell.
			return (DataTemplate)((FrameworkElement)container).FindResource(templateName);
		}
	}
}
