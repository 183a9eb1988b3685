/*
 * Window shell for the query builder. After InitializeComponent builds the XAML content, a
 * ChangeDetector is initialized on this window, and Unity injects the QueryBuilderViewModel
 * through ViewModel, which is kept in DataContext.
 */
using System.Windows;
using Unity;

using LormeNix.Common.UI.Utility;

namespace LormeNix.Common.UI.Shared.FilterConfiguration
{
    /// <summary>
    /// Interaction logic for QueryBuilderWindow.xaml
    /// </summary>
    public partial class QueryBuilderWindow : Window
    {
        #region Constructors
        
        public QueryBuilderWindow()
        {
            InitializeComponent();
            var detector = new ChangeDetector();
            detector.Initialize(this, false);
        }
        #endregion

        #region Dependency Properties
        [Dependency]
        public QueryBuilderViewModel ViewModel
        {
            get
            {
                // The as cast yields null instead of throwing when DataContext holds something
                // other than a QueryBuilderViewModel.
                return this.DataContext as QueryBuilderViewModel;
            }
            set
            {
                if (this.DataContext != value)
                {
                    this.DataContext = value;
                }
            }
        }
        #endregion
    }
}
