/*
 * Sends an adapter's content to the server in pieces of at most 6,000,000 elements, calling
 * ExportChunk once per piece with its zero-based index and the total count, then returns the
 * adapter's OnSuccess value. A BelvoDexApiException from any step is turned into a result by the
 * adapter's OnApiException; other exceptions propagate.
 */
using System.IO;

namespace BelvoDex.Gateways.Designer.Client.Common
{
    using System.Linq;
    using System.Threading.Tasks;
    using Interfaces;

    public class ChunkedFileExporter
    {
        private const long MaxFileChunkSize = 6000000;

        public static async Task<T> ExportFileInChunks<T>(IFileExportApiAdapter<T> adapter)
        {
            try
            {
                // Each element's index divided by MaxFileChunkSize picks its group: 13,000,000
                // bytes give groups 0, 1 and 2 holding 6,000,000, 6,000,000 and 1,000,000.
                var contentChunks =
                    adapter.Contents
                        .Select((s, i) => new {Value = s, Index = i})
                        .GroupBy(x => x.Index/MaxFileChunkSize)
                        .Select(grp => grp.Select(x => x.Value).ToArray()).
                        ToList();

                if (contentChunks.Count == 0) // empty file
                {
                    // Empty content still yields one zero-length chunk, so ExportChunk is called
                    // once with index 0 and total 1.
                    contentChunks.Add(new byte[0]);
                }

                var blockIndex = 0;
                var totalCount = contentChunks.Count;

                foreach (var chunk in contentChunks)
                {
                    using (var memory = new MemoryStream(chunk))
                    {
                        await adapter.ExportChunk(blockIndex, totalCount, memory);
                    }

                    ++blockIndex;
                }

                return await adapter.OnSuccess();
            }
            catch (BelvoDexApiException apiException)
            {
                return adapter.OnApiException(apiException);
            }
        }
    }
}
