/*
 * Two views of an export status: IsSuccessResult accepts Added or Updated, while IsAdded accepts
 * Added or AddedWithInvalidState, so AddedWithInvalidState counts as added but not as success.
 */
namespace BelvoDex.Gateways.Designer.Client.Common
{
    public static class BelvoDexExportResultExt
    {
        public static bool IsSuccessResult(this BelvoDexExportResult result)
        {
            return result == BelvoDexExportResult.Added || result == BelvoDexExportResult.Updated;
        }

        public static bool IsAdded(this BelvoDexExportResult result)
        {
            return result == BelvoDexExportResult.Added || result == BelvoDexExportResult.AddedWithInvalidState;
        }
    }
}
