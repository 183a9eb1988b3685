/*
 * Carries the outcome of creating a project or model file: the export status, the resulting file
 * name and, when the server returned them, the project and sales item ids.
 */
namespace BelvoDex.Gateways.Designer.Client.Common
{
    public class BelvoDexCreateResult
    {
        public string FileName { get; }

        public BelvoDexExportResult ExportResult { get; }

        public long ProjectId { get; }

        public long SalesItemId { get; }

        /// <summary>
        /// Used where no ids are known, such as error results and 3D share project creation; both
        /// ids are then 0.
        /// </summary>
        internal BelvoDexCreateResult(BelvoDexExportResult exportResult, string fileName)
        {
            FileName = fileName;

            ExportResult = exportResult;

            ProjectId = 0;

            SalesItemId = 0;
        }

        internal BelvoDexCreateResult(BelvoDexExportResult exportResult, string fileName , long projectId, long salesItemId)
        {
            FileName = fileName;

            ExportResult = exportResult;

            ProjectId = projectId;

            SalesItemId = salesItemId;
        }
    }
}
