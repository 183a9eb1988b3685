/*
 * Code-behind for the localization settings tab; its ViewModel property keeps a
 * LocalizationViewModel as the DataContext that its bindings use.
 */
using System.Windows.Controls;

using Unity;

using DevExpress.Xpf.Grid;

using LormeNix.Foundation.UI.Attributes;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    [FusionInjection("OperatingCompanyGlobalSettings", 4)]
    public partial class LocalizationView : TabItem
    {
        #region constructor/destructor
        public LocalizationView()
        {
            InitializeComponent();
        }
        #endregion

        #region properties
        /// <summary>
        /// Unity injects this property; the setter assigns only when the value differs from the
        /// current DataContext.
        /// </summary>
        [Dependency]
        public LocalizationViewModel ViewModel
        {
            get { return (LocalizationViewModel)this.DataContext; }
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }

        #endregion
    }
}
