/*
 * Exposes general and ceiling MaterialLoadingProperties as concrete objects, not through the
 * interface.
 */
namespace LormeNix.Engineering.Loading
{
  public interface ISupportMaterialLoading
  {
    MaterialLoadingProperties GetMaterialLoadingProperties
    { get; }

    MaterialLoadingProperties GetCeilingMaterialLoadingProperties
    { get; }
  }
}
