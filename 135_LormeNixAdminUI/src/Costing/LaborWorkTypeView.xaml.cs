/*
 * Code-behind for a tab item whose view model is supplied by Unity property injection and kept as
 * the DataContext.
 */
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Attributes;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Admin.UI.Costing
{
    /// <summary>
    /// LaborWorkTypeView.xaml에 대한 상호 작용 논리
    /// </summary>
    [FusionInjection("LaborWorkTypes")]
    
    public partial class LaborWorkTypeView : TabItem
    {
        public LaborWorkTypeView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The property reads and writes DataContext directly, so the injected object and the XAML
        /// bindings share one instance. The getter's cast throws if DataContext holds another type.
        /// </summary>
        [Dependency]
        public LaborWorkTypeViewModel ViewModel
        {
            get { return (LaborWorkTypeViewModel)this.DataContext; }
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
    }
}
