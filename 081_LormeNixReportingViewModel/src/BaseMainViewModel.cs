/*
 * Base for main view models: keeps the ribbon it is given, turns on that ribbon's
 * customize-quick-access-toolbar menu item, and exposes the ribbon read-only.
 */
using ActiproSoftware.Windows.Controls.Ribbon;

namespace LormeNix.Reporting.ViewModel
{
    public class BaseMainViewModel : BaseViewModel
    {
        public BaseMainViewModel(Ribbon mainRibbon)
        {
            _mainRibbon = mainRibbon;
            _mainRibbon.IsCustomizeQuickAccessToolBarMenuItemVisible = true;
        }

        public Ribbon MainRibbon
        {
            get { return _mainRibbon; }
        }

        private Ribbon _mainRibbon;
    }
}
