using LormeNix.Foundation.UI.ViewModel;

namespace LormeNix.Admin.UI.SystemConfig
{
    /// <summary>
    /// The operating company's general settings view's data context; its view reads no member yet.
    /// </summary>
    public class SystemGeneralSettingsViewModel : EmptyViewModel
    {
    }
}
