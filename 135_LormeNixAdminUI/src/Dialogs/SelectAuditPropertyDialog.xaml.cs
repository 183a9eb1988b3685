/*
 * A dialog for choosing audit-tracked properties from a tree. Unity injects the view model through
 * the ViewModel property, which also attaches the handler for the view model's OnClosing event.
 * When that event fires, its bool becomes the DialogResult and the window closes. The caller then
 * calls GetSelectedNodes, which turns the selected tree nodes into a de-duplicated list of tracked
 * leaf configurations.
 */
using LormeNix.Admin.UI.Shared;
using LormeNix.Admin.UI.SystemConfig.GlobalSettings;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Admin.UI.Dialogs
{
   /// <summary>
   /// Interaction logic for SelectAuditPropertyDialog.xaml
   /// </summary>
   public partial class SelectAuditPropertyDialog : Window
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="SelectAuditPropertyDialog"/> class.
      /// </summary>
      public SelectAuditPropertyDialog(ConfigureAuditTrackingViewModel viewModel)
      {
         // Loaded fires after the XAML controls exist, so the tree can be expanded safely in that
         // handler.
         Loaded += SelectAuditPropertyDialog_Loaded;
         InitializeComponent();
      }

      /// <summary>
      /// Gets or sets the ViewModel.
      /// </summary>
      [Dependency]
      public SelectAuditPropertyViewModel ViewModel
      {
         get
         {
            return DataContext as SelectAuditPropertyViewModel;
         }
         set
         {
            // Detaching from the previous view model stops it from closing this window after it
            // has been replaced.
            if (ViewModel != null)
            {
               ViewModel.OnClosing -= ViewModel_OnClosing;
            }

            DataContext = value;

            if (value != null)
            {
               // The getter now reads the new DataContext, so the handler attaches to the value
               // just assigned.
               ViewModel.OnClosing += ViewModel_OnClosing;
            }
         }
      }

      /// <summary>
      /// Gets the selected nodes.
      /// </summary>
      /// <returns>An <see cref="IEnumerable{T}"/> of <see cref="AuditConfigurationInfo"/>'s'.</returns>
      internal IEnumerable<AuditConfigurationInfo> GetSelectedNodes()
      {
         var selectedProperties = new List<AuditConfigurationInfo>();

         // A leaf can be reached both directly and through a selected ancestor, so entries are
         // de-duplicated by PropertyConfiguration Id.
         foreach (var node in ViewModel.SelectedNodes.Where(x => x.ConfigurationInfo.PropertyConfiguration != null))
         {
            // A parent adds only its tracked leaf descendants, never itself, whatever its own
            // IsTracked value.
            if (node.Children.Any())
            {
               foreach (var child in GetTrackedChildren(node))
               {
                  if (!selectedProperties.Any(x => x.PropertyConfiguration.Id == child.ConfigurationInfo.PropertyConfiguration.Id))
                  {
                     selectedProperties.Add(child.ConfigurationInfo);
                  }
               }
            }
            else if (node.IsTracked)
            {
               if (!selectedProperties.Any(x => x.PropertyConfiguration.Id == node.ConfigurationInfo.PropertyConfiguration.Id))
               {
                  selectedProperties.Add(node.ConfigurationInfo);
               }
            }
         }

         return selectedProperties;
      }


      /// <summary>
      /// Walks the subtree depth-first and collects only tracked leaves, returning an empty list if
      /// there are none.
      /// </summary>
      private IEnumerable<AuditConfigurationNode> GetTrackedChildren(AuditConfigurationNode node)
      {
         var tracked = new List<AuditConfigurationNode>();

         foreach (var child in node.Children)
         {
            if (child.Children.Any())
            {
               tracked.AddRange(GetTrackedChildren(child));
            }
            else if (child.IsTracked)
            {
               tracked.Add(child);
            }
         }

         return tracked;
      }

      /// <summary>
      /// The bool sent by the view model becomes the dialog's result.
      /// </summary>
      private void ViewModel_OnClosing(object sender, bool e)
      {
         DialogResult = e;
         Close();
      }

      /// <summary>
      /// Called when [loaded].
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
      private void SelectAuditPropertyDialog_Loaded(object sender, RoutedEventArgs e)
      {
         _auditConfigurationTree._configurationsView.ExpandAllNodes();
      }
   }
}
