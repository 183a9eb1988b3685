/*
 * Provides sheet modeling properties for sheets; every lookup behaviour comes from the generic
 * base, as the class adds no members.
 */
namespace LormeNix.EngineeringProperties.NorthAmerica
{
  using LormeNix.EngineeringInterfaces;
  using LormeNix.MaterialManagement.BusinessInterfaces;

  [SupportsDesignStandards(DesignStandard.UnitedStates, DesignStandard.UnitedStates)]
  public class SheetModelingPropertiesProvider : GenericPropertiesProvider<ISheetModelingProperties, SheetModelingProperties, ISheet>, ISheetModelingPropertiesProvider
  {
  }
}
