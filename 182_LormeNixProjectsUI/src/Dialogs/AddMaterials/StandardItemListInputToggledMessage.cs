/*
 * Switches standard item list input on or off; the input view model records the flag for every
 * such message but runs its reset only when input is enabled.
 */
namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public class StandardItemListInputToggledMessage : MaterialEntryMessage
    {
        private readonly bool _isStandardItemListInputEnabled;
        public bool IsStandardItemListInputEnabled
        {
            get
            {
                return _isStandardItemListInputEnabled;
            }
        }

        public StandardItemListInputToggledMessage(bool isStandardItemListInputEnabled)
        {
            _isStandardItemListInputEnabled = isStandardItemListInputEnabled;
        }
    }
}
