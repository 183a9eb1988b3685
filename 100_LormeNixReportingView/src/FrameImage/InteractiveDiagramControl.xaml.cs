/*
 * Code-behind for a user control that only loads its markup.
 */
namespace LormeNix.Reporting.View.FrameImage
{
    using System.Windows;
    using System.Windows.Controls;

    using LormeNix.Reporting.Model.ModelObjects;
    using LormeNix.Reporting.ViewModel.FrameImage;

    /// <summary>
    /// Interaction logic for InteractiveDiagramControl.xaml
    /// </summary>
    public partial class InteractiveDiagramControl : UserControl
    {
        public InteractiveDiagramControl()
        {
            // The constructor adds no logic of its own; the control's content comes entirely from
            // this call.
            InitializeComponent();
        }
    }
}
