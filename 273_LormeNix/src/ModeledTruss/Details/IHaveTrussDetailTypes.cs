/*
 * Lets an object copy truss detail types from another object of the same interface.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface IHaveTrussDetailTypes
  {
    void CopyTrussDetailTypesFrom(IHaveTrussDetailTypes sourceIDetail);
  }
}
