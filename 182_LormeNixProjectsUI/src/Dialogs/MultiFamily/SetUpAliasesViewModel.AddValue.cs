using System;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Projects.UI.Dialogs.MultiFamily
{
    /// <summary>
    /// The add command of the aliases dialog (as the selection lists screen of part 233 adds a value).
    /// </summary>
    public partial class SetUpAliasesViewModel
    {
        /// <summary>
        /// Adds an active, unrestricted value at the end of the selected list, starting with the
        /// default of the list's data type (empty text or number, today for a date, false for a
        /// yes/no value), and selects it.
        /// </summary>
        private void AddValueForSLC()
        {
            if (!CanAddValue())
            {
                return;
            }

            var item = new ApplicationSelectionListItem(Guid.NewGuid(), ApplicationSelectionListItemRestrictions.None, true, string.Empty,
                SelectionListValues.Count, SelectedSLC.Id, SqlBinary.Null, string.Empty);
            switch (SelectedSLC.DataType)
            {
                case DataType.Boolean:
                    item.Value = bool.FalseString;
                    break;
                case DataType.Date:
                    item.Value = DateTime.Now.ToShortDateString();
                    break;
                case DataType.Text:
                case DataType.Numeric:
                    item.Value = string.Empty;
                    break;
                default:
                    item.Value = "0";
                    break;
            }

            ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>().AddChild(SelectedSLC, item);
            _selectionListValues.Add(item);
            CorrectItemOrder();

            SelectedSelectionListValue = item;
            UpdateCommands();
            HasChanges = true;
        }
    }
}
