/*
 * Dialog window that shows a package's items in a tree. Once the tree's item containers exist, it
 * selects the first top-level item, expands root nodes and nodes whose dependencies are not valid,
 * and focuses the tree. That preparation runs once: the status handler detaches itself after it
 * succeeds, and a flag records whether it is still attached. Owner images get their margins from
 * their bound package item, both when they are initialized and when their data context changes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.View.Viewer
{
  public partial class ImportPackageDetailsWindow
  {
    /// <summary>
    /// True while PrepareTreeView is attached to the container generator, so OnClosed detaches it
    /// only when it has not already removed itself.
    /// </summary>
    private bool _listeningToContainerGenerator;

    public ImportPackageDetailsWindow()
    {
      InitializeComponent();
      WindowHelper.MakeDialogWindow( this );
      _listeningToContainerGenerator = true;
      _packageItemsTreeView.ItemContainerGenerator.StatusChanged += PrepareTreeView;
    }

    /*----------------------------------------------------------------------------*/
    protected override void OnClosed(EventArgs e)
    {
      if (_listeningToContainerGenerator)
      {
        _packageItemsTreeView.ItemContainerGenerator.StatusChanged -= PrepareTreeView;
      }

      base.OnClosed(e);
    }
    /*----------------------------------------------------------------------------*/
    private void PrepareTreeView(object sender, EventArgs e)
    {
      // Before containers are generated, tree items cannot be selected or expanded, so earlier
      // status changes are ignored, as is an empty tree.
      if (    _packageItemsTreeView.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated
          && _packageItemsTreeView.Items.Count > 0 )
      {
        object treeItem = _packageItemsTreeView.Items[0];
        // The selection is replaced with a one-item list holding the first top-level item.
        _packageItemsTreeView.SelectedItems = new List<object>(1) { treeItem };
        // TreeViewHelper.ExpandTreeItems is given ShouldExpandTreeNode to decide which items to
        // expand.
        TreeViewHelper.ExpandTreeItems(_packageItemsTreeView, ShouldExpandTreeNode);
        Keyboard.Focus(_packageItemsTreeView);
        // Detaching here makes the preparation happen only once, even if later status changes
        // occur.
        _packageItemsTreeView.ItemContainerGenerator.StatusChanged -= PrepareTreeView;
        _listeningToContainerGenerator = false;
      }
    }
    /*----------------------------------------------------------------------------*/
    private void LormenixOwnerImage_Initialized( object sender, EventArgs e )
    {
      Image lormenixOwnerImage = sender as Image;
      this.UpdateLormeNixOwnerImageMargins ( lormenixOwnerImage );
    }

    private void LormenixOwnerImage_DataContextChanged ( object sender, DependencyPropertyChangedEventArgs e )
    {
      Image lormenixOwnerImage = sender as Image;
      this.UpdateLormeNixOwnerImageMargins(lormenixOwnerImage);
    }
    /*----------------------------------------------------------------------------*/
    private bool ShouldExpandTreeNode ( object item )
    {
      PackageTreeNode node = item as PackageTreeNode;
      // Items that are not PackageTreeNode are never expanded. A node with no parent is always
      // expanded, and a child node is expanded only when its dependencies are not valid.
      return node != null
        && ( node.ParentTreeNode == null || !node.AreDependanciesValid );
    }
    /*----------------------------------------------------------------------------*/
    private void UpdateLormeNixOwnerImageMargins ( Image lormenixOwnerImage )
    {
      // An image whose data context is not a PackageItem, including null, keeps its current
      // margin.
      PackageItem packageItem = lormenixOwnerImage.DataContext as PackageItem;
      if ( packageItem != null )
      {
        // CanHaveImage is checked first, so a StyleInstance item that can have an image gets the
        // 36/51 margin.
        if ( packageItem.CanHaveImage )
        {
          lormenixOwnerImage.Margin = new Thickness ( 36.0, 51.0, 0.0, 0.0 );
        }
        else if( packageItem.Type == typeof(StyleInstance) )
        {
          lormenixOwnerImage.Margin = new Thickness(44.0, 47.0, 0.0, 0.0);
        }
        else
        {
          // All other item types get a right and bottom margin of 8 and 17 instead of a left and
          // top offset.
          lormenixOwnerImage.Margin = new Thickness ( 0.0, 0.0, 8.0, 17.0 );
        }
      }
    }
    /*----------------------------------------------------------------------------*/
  }
}
