/*
 * User control that holds its view model in a dependency property, so XAML bindings and styles can
 * supply it; the CLR wrapper only forwards to GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Projects.UI.Projects.OTStatusUpdate;

namespace LormeNix.Projects.UI.Projects.OTStatusUpdate
{
    /// <summary>
    /// Interaction logic for OTStatusUpdateUC.xaml
    /// </summary>
    public partial class OTStatusUpdateUC : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the default is null and no callback runs when the value
        /// changes.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(OTStatusUpdateUCViewModel),
                typeof(OTStatusUpdateUC));

        public OTStatusUpdateUCViewModel ViewModel
        {
            get
            {
                return (OTStatusUpdateUCViewModel)GetValue(ViewModelProperty);
            }
            set
            {
                this.SetValue(ViewModelProperty, value);
            }
        }

        public OTStatusUpdateUC()
        {
            InitializeComponent();
        }
    }
}
