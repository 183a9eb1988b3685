/*
 * Binds IDiaphragmAssemblyProperties, DiaphragmAssemblyProperties and IDiaphragmAssembly into
 * GenericPropertiesProvider and tags the type for DesignStandard.UnitedStates; it adds no members,
 * so all behavior comes from the generic base.
 */
using LormeNix.EngineeringInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.EngineeringProperties.NorthAmerica
{
  [SupportsDesignStandards(
    DesignStandard.UnitedStates,
    DesignStandard.UnitedStates)]
  public sealed class DiaphragmAssemblyPropertiesProvider :
    GenericPropertiesProvider<IDiaphragmAssemblyProperties, DiaphragmAssemblyProperties, IDiaphragmAssembly>,
    IDiaphragmAssemblyPropertiesProvider
  {

    // No unique Methods.
  }
}
