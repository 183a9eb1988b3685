/*
 * Code-behind for a WPF view whose data context is its view model; Unity injects that view model
 * through the ViewModel property, which reads and writes DataContext directly.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Attributes;
using Unity;

namespace LormeNix.Admin.UI.SystemConfig
{
    [FusionInjectionAttribute("OperatingCompanyOverview", FusionRegionManager.FusionRegionPriority.ContentPriority1)]
    public partial class SystemGeneralSettingView
    {
        #region Ctor

        public SystemGeneralSettingView()
        {
            InitializeComponent();
        }

        #endregion

        #region ViewModel

        /// <summary>
        /// Unity sets this after construction; the getter casts DataContext, so it returns null
        /// before injection.
        /// </summary>
        [Dependency]
        public SystemGeneralSettingsViewModel ViewModel
        {
            get { return (SystemGeneralSettingsViewModel)DataContext; }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        #endregion
    }
}
