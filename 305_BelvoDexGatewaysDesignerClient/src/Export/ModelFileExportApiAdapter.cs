/*
 * Uploads a model file's contents in chunks for the chunked exporter, sending each chunk with its
 * external path, extension, index, total count and project id. OnSuccess records the revision from
 * the export information and returns Updated, which is the only result SyncModel treats as
 * success. A 413 becomes ModelFileTooLarge, a 400 or 404 becomes ModelFileExportError after
 * logging, and any other API error is rethrown.
 */
using System.IO;
using System.Threading.Tasks;
using BelvoDex.Gateways.Designer.Client.Common;
using BelvoDex.Gateways.Designer.Client.Interfaces;
using BelvoDex.Gateways.Designer.Client.Interfaces.CloudClient;

namespace BelvoDex.Gateways.Designer.Client.Export
{
    internal class ModelFileExportApiAdapter : IFileExportApiAdapter<BelvoDexExportResult>
    {
        private readonly IBelvoDexClient _cloudApi;
        private readonly ILogger _logger;
        private readonly long _projectId;
        private readonly string _fileName;        
        private readonly IModelFileExportInformation _modelFileInfo;

        public ModelFileExportApiAdapter(
            IBelvoDexClient cloudApi,
            ILogger logger,
            long projectId,
            string fileName,
            IModelFileExportInformation modelFileInfo)
        {
            _cloudApi = cloudApi;
            _logger = logger;
            _projectId = projectId;
            _fileName = fileName;
            _modelFileInfo = modelFileInfo;
        }

        public byte[] Contents
        {
            // Returns the export information's own byte array without copying it.
            get { return _modelFileInfo.Contents; }
        }

        public async Task ExportChunk(int chunkIndex, int totalCount, MemoryStream chunk)
        {
            // The chunk goes up under the name given to the constructor; the external path and
            // extension come from the export information.
            var fileParam = new FileParameter(chunk, _fileName);
            await _cloudApi.ModelFileApi.UploadModelFileChunkAsync(
                _modelFileInfo.ExternalFilePath,
                _modelFileInfo.Extension,
                chunkIndex,
                totalCount,
                _projectId,
                fileParam);
        }

        public BelvoDexExportResult OnApiException(BelvoDexApiException e)
        {
            // 413 is checked first so an oversized upload gets its own result code instead of the
            // general export error.
            if (e.StatusCode == 413)
            {
                _logger.LogApiExceptionResult(e);
                return BelvoDexExportResult.ModelFileTooLarge;
            }
            
            if (e.StatusCode == 400 || e.StatusCode == 404)
            {
                _logger.LogApiExceptionResult(e);
                return BelvoDexExportResult.ModelFileExportError;
            }

            throw e;
        }

        public async Task<BelvoDexExportResult> OnSuccess()
        {
            // The revision is set only here, after the upload has succeeded, and under the same
            // file name the chunks used.
            var setRevisionRequest = new UpdateModelFileRevisionRequestDto() {
                ProjectId = _projectId,
                Revision = _modelFileInfo.Revision,
                FileName = _fileName
            };
            await _cloudApi.ModelFileApi.SetRevisionAsync(setRevisionRequest);
            return BelvoDexExportResult.Updated;
        }
    }
}
