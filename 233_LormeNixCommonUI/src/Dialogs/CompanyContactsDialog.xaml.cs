/*
 * Code-behind for the company contacts window, which is also exposed to a shell framework through
 * IShellView and IAssociatedShellView. The container injects the view model as DataContext. The
 * shell id is read from that view model, the shell name is a fixed constant, and the associated
 * shell id is only stored for whoever sets it. Two context-menu handlers copy the current cell of
 * the company grid or the contact grid to the clipboard.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Common.UI.Dialogs
{
   /// <summary>
   ///    Interaction logic for CompanyContactsDialog.xaml
   /// </summary>
   public partial class CompanyContactsDialog : Window, IAssociatedShellView, IShellView
   {
      private Guid _associatedShellId;

      #region Constructors

      public CompanyContactsDialog()
      {
         InitializeComponent();
      }

      #endregion

      #region Public Properties

      [Unity.Dependency]
      internal CompanyContactsViewModel ViewModel
      {
         get { return DataContext as CompanyContactsViewModel; }
         set
         {
            if (!ReferenceEquals(value, DataContext))
            {
               DataContext = value;
            }
         }
      }

      public Guid ShellId
      {
         // Throws if no CompanyContactsViewModel has been injected, because ViewModel is then
         // null.
         get { return ViewModel.OwnerShellId; }
      }

      public string ShellName
      {
         get { return ShellNames.CompanyContactsShell; }
      }

      public Guid AssociatedShellId
      {
         get { return _associatedShellId; }
         set { _associatedShellId = value; }
      }

      #endregion

      #region Event Handlers

      private void CopyCompanyCellDataItem_ItemClick(object sender, ItemClickEventArgs e)
      {
         var result = string.Empty;

         var cellValue = _companiesGridControl.CurrentCellValue;

         if (cellValue != null)
         {
            result = cellValue.ToString();
         }

         // A null cell copies an empty string, so the clipboard is overwritten even when the
         // current cell has no value.
         Clipboard.SetText(result);
      }

      private void CopyContactCellDataItem_ItemClick(object sender, ItemClickEventArgs e)
      {
         var result = string.Empty;

         var cellValue = _contactsGridControl.CurrentCellValue;

         if (cellValue != null)
         {
            result = cellValue.ToString();
         }

         Clipboard.SetText(result);
      }

      #endregion

      #region IShellView Members

      /// <summary>
      /// These explicit implementations route the shell interface calls to the Window methods of
      /// the same name.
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
   }
}
