// The order a material list's codes are sorted in (part 211's WebBracingTypeCodeComparer).
namespace Daldaren.DisplayProperties
{
    public enum SortOrder
    {
        Ascending,
        Descending
    }
}
