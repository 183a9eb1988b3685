using LormeNix.Foundation.Utilities.Content;
using LormeNix.Reporting.BusinessEntities.Output;

namespace LormeNix.Reporting.Services.DeliveryService.Helper
{
    /// <summary>
    /// Names a delivery definition's output file through the run's <see cref="FilePathHelper"/>.
    /// </summary>
    internal static class FilePathHelperExtensions
    {
        /// <summary>
        /// The definition's folder and name with the suffix its file name type asks for, and the
        /// extension of its file type (CSV and XML: the one entered; none given: PDF). A staged
        /// file's path is provisional: it is named again when the file is delivered.
        /// </summary>
        public static string GeneratePath(this FilePathHelper helper, DeliveryDefinition deliveryDefinition, bool useStagingArea)
        {
            FileType fileType = deliveryDefinition.FileType.GetValueOrDefault(FileType.Pdf);
            string extension = fileType == FileType.Csv ? deliveryDefinition.FileExtension
                : fileType == FileType.Xml ? deliveryDefinition.XmlFileExtension
                : fileType.ToString().ToLowerInvariant();
            FileNameType nameType = deliveryDefinition.FileNameType.GetValueOrDefault(FileNameType.UseFileNameAsEntered);
            string dateFormat = nameType == FileNameType.AppendDate ? "yyyyMMdd"
                : nameType == FileNameType.AppendDateAndTime ? "yyyyMMdd-HHmmss.ff" : null;
            return helper.GeneratePath(deliveryDefinition.FilePath, deliveryDefinition.FileName, extension, dateFormat,
                nameType == FileNameType.AppendSequenceNumber, useStagingArea);
        }
    }
}
