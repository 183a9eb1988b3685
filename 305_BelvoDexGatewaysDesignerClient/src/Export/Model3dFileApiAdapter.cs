/*
 * Lets the chunked exporter upload a 3D model held as an OBJ stream to a project. Contents copies
 * the stream to a byte array, and each chunk goes to the project's 3D model endpoint with its
 * index and the total count. A 400 or 404 is logged and reported as false, other API errors are
 * rethrown, and completion reports true.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient;

namespace BelvoDex.Gateways.Designer.Client.Export
{
    internal class Model3dFileApiAdapter : IFileExportApiAdapter<bool>
    {
        private readonly IBelvoDexClient _cloudApi;
        private readonly ILogger _logger;
        private readonly long _projectId;
        private readonly IObjAdapter _adapter;

        public Model3dFileApiAdapter(
            IBelvoDexClient cloudApi,
            ILogger logger,
            long projectId,
            IObjAdapter adapter)
        {
            _cloudApi = cloudApi;
            _logger = logger;
            _projectId = projectId;
            _adapter = adapter;
        }

        public byte[] Contents {
            get
            {
                // The using block disposes the stream returned by ObjStream once its bytes have
                // been copied.
                using (var stream = _adapter.ObjStream)
                {
                    return stream.ToArray();
                }
            }
        }

        public async Task ExportChunk(int chunkIndex, int totalCount, MemoryStream chunk)
        {
            var fileParam = new FileParameter(chunk, _adapter.Name);
            // Chunks are addressed by project only; no model file name or revision goes with them.
            await _cloudApi.ProjectApi.UpdateModel3dChunkAsync(_projectId, chunkIndex, totalCount, fileParam);
        }

        public bool OnApiException(BelvoDexApiException apiException)
        {
            // false marks a failed upload only for these two statuses; any other status escapes to
            // the caller.
            if (apiException.StatusCode == 400 || apiException.StatusCode == 404)
            {
                _logger.LogApiExceptionResult(apiException);
                return false;
            }

            throw apiException;
        }

        public Task<bool> OnSuccess()
        {
            return Task.FromResult(true);
        }
    }
}
