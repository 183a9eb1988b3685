/*
 * Carries a one-step request to move the standard item list selection: true steps up the list,
 * false steps down.
 */
namespace LormeNix.Projects.UI.Dialogs.AddMaterials
{
    public class StandardItemListChangeSelectedItemMessage : MaterialEntryMessage
    {
        private readonly bool _moveUp;
        public bool MoveUp
        {
            get
            {
                return _moveUp;
            }
        }

        public StandardItemListChangeSelectedItemMessage(bool moveUp)
        {
            _moveUp = moveUp;
        }
    }
}
