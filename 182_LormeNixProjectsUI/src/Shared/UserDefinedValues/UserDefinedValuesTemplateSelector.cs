/*
 * Picks a grid cell template for each user-defined value row from the field's data type, using a
 * formula field's declared result type instead, and returns the container resource named after
 * that type; rows that aren't wrappers get null.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessManagers.Formulas;
using LormeNix.Infrastructure.ManagerBC;

#endregion

namespace LormeNix.Projects.UI.Shared.UserDefinedValues
{
	public class UserDefinedValuesTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			var cellData = item as EditGridCellData;
			if (cellData == null)
			{
				return null;
			}

			var wrapper = cellData.RowData.Row as UserDefinedValueWrapper;
			if (wrapper == null)
			{
				return null;
			}

			var dataType = wrapper.UserDefinedField.DataType;
			if (dataType.Equals(DataType.Formula))
			{
				dataType = ManagerBCMapper.Instance.GetManagerBC<FormulaManagerBC, Formula>().Get(
					wrapper.UserDefinedField.SystemDefaultId.Value).DeclaredDataType;
			}

			// For a member named Text the key is "_textCellTemplate"; FindResource throws when no
			// such resource exists.
			var resourceKey = $"_{Enum.GetName(typeof(DataType), dataType).ToLower()}CellTemplate";
			return (DataTemplate)((FrameworkElement)container).FindResource(resourceKey);
		}
	}
}
