/*
 * Notifications dialog that joins the shell framework through IAssociatedShellView. Its view model
 * arrives through the DataContext, its shell id is read from that view model, and the interface's
 * Show, Activate and Close calls are passed on to the dialog's own methods.
 */
using System;
using System.Windows;

using LormeNix.Common.UI;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Dashboard.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for NotificationsDialog.xaml
    /// </summary>
    public partial class NotificationsDialog : IAssociatedShellView
    {
        #region Private Fields

        private Guid _associatedShellId;

        #endregion

        #region Constructors

        public NotificationsDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Unity can inject the view model through this attribute. The setter writes DataContext
        /// only when the value differs, and the getter yields null if DataContext holds any other
        /// type.
        /// </summary>
        [Unity.Dependency]
        internal NotificationsViewModel ViewModel
        {
            get
            {
                return DataContext as NotificationsViewModel;
            }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        #region IShellView Members

        public Guid ShellId
        {
            get
            {
                // ViewModel must be set before this is read; with a null or foreign DataContext,
                // this read throws.
                return ViewModel.OwnerShellId;
            }
        }

        public string ShellName
        {
            get
            {
                return ShellNames.NotificationsShell;
            }
        }

        public Guid AssociatedShellId
        {
            get
            {
                return _associatedShellId;
            }
            set
            {
                _associatedShellId = value;
            }
        }

        #endregion

        #endregion

        #region Methods

        #region IShellView Members

        /// <summary>
        /// These explicit implementations keep the interface members off the dialog's public
        /// surface and forward each call to the dialog's own method of the same name.
        /// </summary>
        void IShellView.Show()
        {
            Show();
        }

        bool IShellView.Activate()
        {
            return Activate();
        }

        void IShellView.Close()
        {
            Close();
        }

        #endregion

        #endregion
    }
}
