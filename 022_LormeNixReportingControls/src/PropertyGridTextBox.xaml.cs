/*
 * Text box styled to look drawn into a property grid cell: its template's Border is made
 * transparent, Alt with the plus key raises a click with the Execute reason, and OnClick forwards
 * only Execute clicks to the base class.
 */
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// Interaction logic for PropertyGridTextBox.xaml
    /// </summary>
    public partial class PropertyGridTextBox : ActiproSoftware.Windows.Controls.Ribbon.Controls.TextBox
    {
        #region Constructors (1)
        
        public PropertyGridTextBox()
        {
            InitializeComponent();
        }

        #endregion //Constructors

        #region Protected Override Methods (3)

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var border = GetTemplateChild("Border") as Border;
            if (border != null)
            {
                //Simulates the textbox editor being statically drawn into the property grid.
                border.Background = System.Windows.Media.Brushes.Transparent;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt combinations report Key.System with the pressed key in SystemKey; marking the
            // press handled keeps the base from also processing it.
            if (e.Key == Key.System &&
                e.SystemKey == Key.OemPlus &&
                Keyboard.Modifiers == ModifierKeys.Alt)
            {
                e.Handled = true;
                RaiseClickEvent(new ExecuteRoutedEventArgs(ExecuteReason.Execute));
            }
            else
            {
                base.OnPreviewKeyDown(e);
            }

        }

        protected override void OnClick(ExecuteRoutedEventArgs e)
        {
            // Clicks with any other reason are swallowed.
            if (e.Reason == ExecuteReason.Execute)
            {
                base.OnClick(e);
            }
        }
        #endregion //Protected Override Methods
    }
}
