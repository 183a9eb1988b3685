/*
 * Detail data for a custom detail, adding its custom information and a display name to the shared
 * detail data.
 */
namespace LormeNix.ModeledTruss.Details
{
  public interface ICustomTrussDetailData : ITrussDetailData
  {
    ICustomDetailInformation CustomDetailInfo { get; }        
    string DetailName { get; }
  }
}
