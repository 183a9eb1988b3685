using System;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.UI.UserControls.SelectionLists
{
    public partial class SelectionListsUCViewModel
    {
        /// <summary>
        /// Adds an active, unrestricted value at the end of the selected category, starting with
        /// the default of the category's data type, selects it and moves the focus to its cell.
        /// </summary>
        private void AddValueForSLC()
        {
            if (!CanAddValue())
            {
                return;
            }

            var item = new ApplicationSelectionListItem(Guid.NewGuid(), ApplicationSelectionListItemRestrictions.None, true, string.Empty,
                SelectionListValues.Count, SelectedSLC.Id, SqlBinary.Null, string.Empty);
            SetDefaultValue(item, SelectedSLC.DataType);

            ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>().AddChild(SelectedSLC, item);
            _selectionListValues.Add(item);
            CorrectItemOrder();

            SelectedSelectionListValue = item;
            HasChanges = true;

            if (_view.IsLoaded)
            {
                _view.SetFocusOnValueField(_selectionListValues.IndexOf(item));
            }
        }
    }
}
