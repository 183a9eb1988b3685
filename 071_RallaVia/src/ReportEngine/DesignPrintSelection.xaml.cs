/*
 * Code-behind for the print selection dialog. It starts the view model's print command, swaps the
 * selection layout for a progress bar while the command runs, and closes itself when the command's
 * background work completes. On load it removes the Close command from the system menu. When the
 * list holds exactly one design that can be reported, it starts printing without waiting for a
 * click.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Markup;
using LormeNix.Calc.Woodruntime.ProxyObjects;

namespace RallaVia.ReportEngine
{
    public partial class DesignPrintSelection : Window
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hwnd, bool revert);

        [DllImport("user32.dll")]
        private static extern bool DeleteMenu(IntPtr hMenu, uint position, uint flags);

        /// <summary>
        /// Win32 system-command identifier for Close, removed from the system menu in
        /// Window_Loaded; flags 0 select the item by command.
        /// </summary>
        private const UInt32 SC_CLOSE = 0xF060;

        public DesignPrintSelection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Execute click for printing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // If the DataContext is not a DesignSelectionModelView, the click does nothing.
            var viewModel = DataContext as DesignSelectionModelView;
            if (viewModel != null)
            {
                // The layout is switched to the progress view before the command starts.
                UpdateUIOnWork();
                viewModel.ExecuteCmd.Execute(null);
                ((PrintReportCmd)viewModel.ExecuteCmd).RunWorkerCompleted += DesignPrintSelection_RunWorkerCompleted;
            }
        }

        void IgnorDuplicateRports_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as DesignSelectionModelView;
            if (viewModel != null)
            {
                // The IsRowVisible setter raises no notification, so the selector section is
                // removed and re-added to force it to redraw with the new visibility.
                viewModel.IsDuplicateReports = !viewModel.IsDuplicateReports;
                _dockPanel.Children.Remove(_selectorSection);
                _dockPanel.Children.Add(_selectorSection);
                InvalidateVisual();
            }
        }
        void DesignPrintSelection_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Closes without inspecting the completion arguments.
            Close();
        }

        /// <summary>
        /// Change view to Progress
        /// </summary>
        private void UpdateUIOnWork()
        {
            _dockPanel.Children.Remove(_title);
            _dockPanel.Children.Remove(_selectorSection);
            _dockPanel.Children.Remove(_buttonsSection);
            _progressBarSection.Visibility = Visibility.Visible;
            _dockPanel.UpdateLayout();
            // With the other sections removed, the window shrinks to fit the progress bar.
            SizeToContent = SizeToContent.WidthAndHeight;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //Disable Close windows
            var helper = new WindowInteropHelper(this);
            DeleteMenu(GetSystemMenu(helper.Handle, false), SC_CLOSE, 0x0);

            //if only one design, print without asking for any selection
            var viewModel = DataContext as DesignSelectionModelView;
            var design = GetSingleDesign(viewModel);

            // Button_Click does not use its arguments, so passing nulls is enough.
            if (design != null && design.CanGenerateReport)
                Button_Click(null, null);
        }

        /// <summary>
        /// return ref to DesignModelView if only one designs registered 
        /// for printing. This is take care of design grouping
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private DesignModelView GetSingleDesign(DesignSelectionModelView model)
        {
            DesignModelView design = null;
            // Children is the flattened list, which also contains folders; those are skipped.
            // Finding a second design returns null.
            foreach (var item in model.Children)
            {
                var d = item as DesignModelView;
                if (d!=null)
                {
                    if (design == null)
                        design = d;
                    else
                    {
                        design = null;
                        break;
                    }
                    
                }
            }
            return design;
        }

    }
}
