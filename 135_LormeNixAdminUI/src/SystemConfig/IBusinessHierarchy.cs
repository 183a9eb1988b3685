/*
 * A grid view that sets up its block columns, reports selection changes, focuses the first row and
 * exposes the selected organization, block metadata and column identifier.
 */
using System;
using System.Windows.Controls;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.MetaData;

namespace LormeNix.Admin.UI.SystemConfig
{
  public interface IBusinessHierarchy
  {
    event EventHandler<SelectedCellsChangedEventArgs> SelectedCellChanged;

    Block SelectedBlockMetadata { get; }
    
    void InitializeColumns();

    void SelectOperatingCompany();
    
    Organization SelectedOrganization { get; }
    
    string SelectedColumnIdentifier { get; }
  }
}
