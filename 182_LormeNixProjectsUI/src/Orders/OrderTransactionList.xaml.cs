/*
 * Code-behind for a user control whose only logic is loading its XAML-defined content at
 * construction.
 */
#region Using Directives

using System.Windows.Controls;

#endregion Using Directives

namespace LormeNix.Projects.UI.Orders
{
    /// <summary>
    ///   Interaction logic for OrderTransactionList.xaml.
    /// </summary>
    public partial class OrderTransactionList : UserControl
    {
        #region Constructors

        /// <summary>Constructor.</summary>
        public OrderTransactionList()
        {           
			// Builds the elements declared in the XAML, so named parts exist only after this call.
			InitializeComponent();
        }

        #endregion Constructors
    }
}
