/*
 * A WPF tab hosts a grid of organizations with one column per configuration block that
 * ConfigurationBlockBC reports as available. InitializeColumns builds those columns, and each
 * column stores its Block in Metadata. Every selection property reads only the grid's first
 * selected cell: SelectedBlockMetadata, SelectedOrganization and SelectedColumnIdentifier all
 * derive from it. Grid selection changes are passed on through SelectedCellChanged. The view model
 * is injected and kept as the DataContext.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.Resources;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.ConfigurationBlockComponent.MetaData;
using LormeNix.Common.Resources;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Management.Common.BaseImplementations.ViewModels.Resources;
using Unity;

namespace LormeNix.Admin.UI.SystemConfig
{
  /// <summary>
  /// Interaction logic for BusinessHierarchy.xaml
  /// </summary>
  [FusionInjection("Business Hierarchy", 0)]
  public partial class BusinessHierarchy : TabItem, IBusinessHierarchy
  {
    /// <summary>
    /// Starting with an empty delegate means raising the event needs no null check, even when
    /// nothing has subscribed.
    /// </summary>
    public event EventHandler<SelectedCellsChangedEventArgs> SelectedCellChanged = delegate { };

    public BusinessHierarchy()
    {
      InitializeComponent();
    }
      
    public void InitializeColumns()
    {
      // Columns are appended and never cleared, so a second call adds another full set.
      var blocks = ConfigurationBlockBC.GetSystemAvailableBlocks();
      foreach (var block in blocks)
      {
        var column = new ConfigurationBlockGridColumn
        {
          Width = 120,
          MinWidth = 20,
          HeaderTemplate = (DataTemplate)FindResource("ConfigurationBlockHeaderTemplate"),
          Header = GlobalResources.GetString(block.Name) ?? block.Name,
          Metadata = block,
          CellTemplate = (DataTemplate)FindResource("ConfigurationBlockColumnTemplate")
        };
        if (column.Header is string)
        {
          LormeNix.Foundation.UI.Behaviors.ColumnAttachedName.SetName(column, (string)column.Header);
        }
        _businessHierarchyDataGrid.Columns.Add(column);
      }
    }
      
    public Block SelectedBlockMetadata
    {
      get 
      {
        if (_businessHierarchyDataGrid.SelectedCells.Any())
        {
          // A column whose metadata value is not a Block yields null through the as cast.
          return _businessHierarchyDataGrid.SelectedCells[0].Column.GetValue(ConfigurationBlockGridColumn.MetadataProperty) as Block;
        }
        return null;
      }
    }

    [Dependency]
    public BusinessHierarchyViewModel ViewModel 
    { 
      get { return (BusinessHierarchyViewModel)DataContext; }
      // Assigning the same instance again leaves DataContext alone, so bindings are not refreshed
      // for nothing.
      set { if (!ReferenceEquals(value, DataContext)) DataContext = value; }
    }
    private void OnSelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
    {
      SelectedCellChanged(sender, e);
    }
      
    public void SelectOperatingCompany()
    {
      //Set the focus and move the focus to a cell as the other cells will commit the value that show in edit mode.
      Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
      {
        // Items[0] needs at least one row to exist; a null container means the row is not
        // generated yet, and focus is left where it is.
        var row = (DataGridRow)_businessHierarchyDataGrid.ItemContainerGenerator.ContainerFromItem(_businessHierarchyDataGrid.Items[0]);
        if (row != null)
        {
          row.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }
      }));
    }
      
    private DataGridCellInfo SelectedCell
    {
      get
      {
        // A default DataGridCellInfo has a null Item and Column, which the properties below turn
        // into null and string.Empty.
        return _businessHierarchyDataGrid.SelectedCells.Any() ? _businessHierarchyDataGrid.SelectedCells[0] : new DataGridCellInfo();
      }
    }

    public Organization SelectedOrganization => SelectedCell.Item as Organization;

    public string SelectedColumnIdentifier => SelectedCell.Column == null ? string.Empty : (string)SelectedCell.Column.GetValue(BusinessHierarchyExtension.ColumnIdentifierProperty);
  }
}
