/*
 * Shows the employee grid inside a tab and saves or restores the grid's layout through a
 * customization service. The view model arrives through the Unity-injected ViewModel property and
 * is stored as the DataContext, so bindings in the XAML read from it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Common.UI.Interfaces;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Attributes;
using Unity;

namespace LormeNix.Admin.UI.Personnel
{
  /// <summary>
  /// Interaction logic for EmployeeListUC.xaml
  /// </summary>
  [FusionInjection("PersonnelEmployeeInformation", 0)]
  public partial class EmployeeListUC : TabItem, ICustomizationControlPersister
  {
    private readonly CustomizationControlService _customizationService;
    /// <summary>
    /// Save and load both use this fixed id for the grid's stored settings, so changing it leaves
    /// previously saved layouts unreachable.
    /// </summary>
    private readonly Guid _gridCustomizationsId = Guid.Parse("1B194446-4A46-44D2-820B-F87AEA0AA4B4");

    public EmployeeListUC()
    {
      // The service is built with this control as its owner before the XAML components are
      // created.
      _customizationService = new CustomizationControlService(this);
      InitializeComponent();
    }

    [Dependency]
    public EmployeeListUCViewModel ViewModel
    {
      get => (EmployeeListUCViewModel)DataContext;
      set
      {
        // Assigning only when the instance differs leaves an existing DataContext untouched when
        // the same view model is injected again.
        if (value != DataContext)
        {
          DataContext = value;
        }
      }
    }

    #region ICustomizationControlPersister implementation

    public void PersistCustomizationControlsByEntity()
    {
      _customizationService.SaveCustomizations(dgEmployees, _gridCustomizationsId);
    }

    public void RestoreCustomizationControlsByEntity()
    {
      _customizationService.LoadCustomizationControlSettings(_gridCustomizationsId, dgEmployees);
    }
    #endregion
  }
}
