/*
 * Code-behind for a settings tab whose ViewModel property keeps a DeliveryTemplateViewModel as the
 * tab's DataContext, so the XAML bindings read from it.
 */
using LormeNix.Foundation.UI.Attributes;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    [FusionInjection("OperatingCompanyGlobalSettings", 0)]
    public partial class DeliveryTemplate : TabItem
    {
        #region constructor/destructor
        public DeliveryTemplate()
        {
            InitializeComponent();
        }

        #endregion

        #region properties
        /// <summary>
        /// Unity fills this property when it builds up the tab; the getter casts DataContext, so it
        /// throws if DataContext holds a different type.
        /// </summary>
        [Unity.Dependency]
        public DeliveryTemplateViewModel ViewModel
        {
            get
            {
                return (DeliveryTemplateViewModel)this.DataContext;
            }
            set
            {
                if(value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }

        #endregion
    }
}
