/*
 * Code-behind for the sales-person reassignment window: a container injects the view model, which
 * is stored as the DataContext, and the window keeps the rows selected in DevExGrid_1 when the
 * user presses on the sales-person combo box. On press it records the grid's selected row handles,
 * and on the next release it selects those rows again before detaching its one-shot handler.
 */
using LormeNix.Common.UI.Behaviours;
using System;
using Unity;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LormeNix.Admin.UI.Dialogs.Companies
{
    /// <summary>
    /// Interaction logic for ReassignSalesPersonWindow.xaml
    /// </summary>
    public partial class ReassignSalesPersonWindow : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReassignSalesPersonWindow"/> class.
        /// </summary>
        public ReassignSalesPersonWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the command view model.
        /// </summary>
        /// <value>The command view model.</value>
        [Dependency]
        public ReassignSalesPersonViewModel ViewModel
        {
            get
            {
                return (ReassignSalesPersonViewModel)DataContext;
            }

            set
            {
                // Assigns only when a different instance arrives, so the same view model is not
                // set again.
                if (value != DataContext)
                    DataContext = value;
            }
        }

        private void ComboBox_SalesPersons_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var element = sender as ComboBox;
            var selectedItems = (DevExGrid_1).GetSelectedRowHandles();

            if (element != null && selectedItems != null)
            {
                // Declared as null first so the lambda can refer to itself and unsubscribe after
                // it runs once.
                MouseButtonEventHandler handler = null;
                handler = (s, o) =>
                {
                    Array.ForEach(selectedItems, i => { (DevExGrid_1).SelectItem(i); });
                    element.PreviewMouseLeftButtonUp -= handler;
                };

                element.PreviewMouseLeftButtonUp += handler;
            }
        }
    }
}
