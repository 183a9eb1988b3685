using LormeNix.Common.ConfigurationBlockComponent.DataAccess;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.BusinessEntities;
namespace LormeNix.Common.DataAccess
{
  /// <summary>
  /// Factory that is used to create intances of root-level data access
  /// classes corresponding to root-level entity types.
  /// </summary>
  public class CommonDACFactory : LormeNix.Infrastructure.DAC.BaseDACFactory
  {
    /// <summary>
    /// Root-level entities and their DAC instances.
    /// </summary>
    protected override void AddTypesManually()
    {
      // Each root entity type is mapped to the DAC that loads and saves it.
      AddTypeToMap<ConfigurationBlock, ConfigurationBlockDAC>();
      AddTypeToMap<ModelData, ModelDataDAC>();
      AddTypeToMap<ModelImageData, ModelImageDataDAC>();
    }
  }
}
