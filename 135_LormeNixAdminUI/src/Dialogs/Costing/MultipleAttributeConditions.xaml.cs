/*
 * Code-behind for a dialog window whose data context is its view model, which Unity injects
 * through the ViewModel property; the window itself holds no logic.
 */
using Unity;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.Dialogs.Costing
{
    public partial class MultipleAttributeConditions : Window
    {
        public MultipleAttributeConditions()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // Initialization errors are only written to the console, so the window is still
                // constructed even if its markup failed to load.
                Console.WriteLine(ex.ToString());
            }
        }

        #region Properties

        [Dependency]
        public MultipleAttributeConditionsViewModel ViewModel
        {
            get { return DataContext as MultipleAttributeConditionsViewModel; }
            set
            {
                if (DataContext != value)
                {
                    DataContext = value;
                }
            }
        }

        #endregion
    }
}
