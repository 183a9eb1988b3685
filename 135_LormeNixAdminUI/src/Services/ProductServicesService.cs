/*
 * Passes service creation to ServiceBC.CreateEntity with the given unit of measure and rounding
 * factor, returning its result unchanged.
 */
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessLogic.ProductServices;

namespace LormeNix.Admin.UI.Services
{
  public sealed class ProductServicesService
  {
    public Service CreateEntity(
      UnitOfMeasure unitOfMeasure,
      RoundingFactor roundingFactor)
    {
      return ServiceBC.CreateEntity(unitOfMeasure, roundingFactor);
    }
  }
}
