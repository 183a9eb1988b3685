#region Using Directives

using Unity;

using System.Windows.Controls;

#endregion Using Directives

namespace LormeNix.Projects.UI.Orders
{
    /// <summary>
    ///   <para>
    ///     Interaction logic for OrderTransactionHistoryView.xaml.
    ///   </para>
    /// </summary>
    /// 
    /// <remarks>
    ///   <para>
    ///     Interaction logic for OrderTransactionHistoryView.xaml.
    ///   </para>
    /// </remarks>
    public partial class OrderTransactionHistoryView : UserControl
    {
        #region Constructors

        /// <summary>Constructor.</summary>
        public OrderTransactionHistoryView()
        {
			InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        /// <summary>   Gets or sets the view model. </summary>
        /// <value> The view model. </value>
        [Dependency]
        public OrderTransactionHistoryViewModel ViewModel
        {
            get
            {
                // "as" yields null instead of throwing when the DataContext is unset or holds
                // another type.
                return DataContext as OrderTransactionHistoryViewModel;
            }
            set
            {
                // Unity sets this through [Dependency] when the view is resolved, so the XAML
                // bindings use the injected view model.
                DataContext = value;
            }
        }

        #endregion Properties
    }
}
