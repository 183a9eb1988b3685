/*
 * Abstract observable base for notification wrappers, carrying a ShouldDelete flag that starts
 * false and changes through the Set helper.
 */
using LormeNix.Foundation.Utilities;

namespace LormeNix.Dashboard.UI.Dialogs
{
    public abstract class NotificationWrapper : ObservableObject
    {
        bool _shouldDelete;

        public NotificationWrapper()
        {
        }

        public bool ShouldDelete
        {
            get { return _shouldDelete; }
            set { this.Set(ref _shouldDelete, value, () => ShouldDelete); }
        }
    }
}
