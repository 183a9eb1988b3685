/*
 * Code-behind for the sell-price dialog. The container injects the view model through the
 * Dependency-marked ViewModel property, which stores it as the DataContext.
 */
using Unity;
using LormeNix.MaterialManagement.BusinessModel;
using System;
using System.Windows;
using System.Windows.Threading;


namespace LormeNix.Projects.UI.Dialogs
{
    public partial class AdjustSellPriceWindow
    {
        public AdjustSellPriceWindow()
        {
            InitializeComponent();
            _percentage.Loaded += _percentage_Loaded;
        }

      
        /// <summary>
        /// Queues the text selection on the dispatcher instead of doing it inside Loaded. It then
        /// detaches itself, so the percentage text is selected only on the first load.
        /// </summary>
        private void _percentage_Loaded(object sender, RoutedEventArgs e)
        {
            Dispatcher.BeginInvoke((Action) (()=> { _percentage.SelectAll(); }));
            _percentage.Loaded -= _percentage_Loaded;
        }

        [Dependency]
        public AdjustSellPriceViewModel ViewModel
        {
            get { return (AdjustSellPriceViewModel)DataContext; }
            set { DataContext = value; }
        }


        
    }
}
