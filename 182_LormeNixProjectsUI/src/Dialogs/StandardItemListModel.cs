/*
 * Wraps a facility item list with a selection flag so it can be bound in a checklist, and exposes
 * the wrapped list and its name read-only.
 */
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Projects.UI.Dialogs
{
    public class StandardItemListModel : ObservableObject
    {
        private readonly FacilityItemList _standardItemList;
        private bool _isSelected;
        
        public StandardItemListModel(FacilityItemList standardItemList)
        {
            _standardItemList = standardItemList;
        }

        public FacilityItemList StandardItemList => _standardItemList;

        /// <summary>
        /// Reads through to the wrapped list on each access, so the constructor must be given a
        /// non-null list.
        /// </summary>
        public string Name => _standardItemList.Name;

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                Set(ref _isSelected, value);
            }
        }
    }
}
