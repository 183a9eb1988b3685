using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
  /// <summary>
  /// This provider is offered only for the two listed design standards.
  /// </summary>
  [SupportsDesignStandards(
    DesignStandard.Standard_3rdEdition2005,
    DesignStandard.Standard_3rdEdition2012)]
  public sealed class DiaphragmAssemblyPropertiesProvider :
    GenericPropertiesProvider<IDiaphragmAssemblyProperties, DiaphragmAssemblyProperties, IDiaphragmAssembly>,
    IDiaphragmAssemblyPropertiesProvider
  {

    // No unique Methods.
  }
}
