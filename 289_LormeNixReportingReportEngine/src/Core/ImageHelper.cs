using System;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Net;
using LormeNix.Reporting.ReportEngine.DataConnector;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Reads the bytes of an image from where its source says: an embedded image of the
    /// definition, a file or address, a value of the data, or a shared image of the suite.
    /// </summary>
    internal static class ImageHelper
    {
        internal static byte[] GetImageData(Report report, Row row, ReportDefn definition, ImageSourceEnum source, Expression value, Expression mimeTypeExpression, out string mimeType)
        {
            mimeType = mimeTypeExpression == null ? null : mimeTypeExpression.EvaluateString(report, row);
            try
            {
                switch (source)
                {
                    case ImageSourceEnum.Embedded:
                        string name = value.EvaluateString(report, row);
                        EmbeddedImage embedded = definition.EmbeddedImages == null ? null : definition.EmbeddedImages[name];
                        if (embedded == null)
                        {
                            report.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Image_EmbeddedBadNameFormat"), name));
                            return null;
                        }
                        mimeType = embedded.MIMEType;
                        return embedded.ImageBytes;
                    case ImageSourceEnum.External:
                        string location = value.EvaluateString(report, row);
                        if (string.IsNullOrWhiteSpace(location))
                            return null;
                        if (mimeType == null)
                            mimeType = GetMimeType(Path.GetExtension(location));
                        if (Uri.TryCreate(location, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                        {
                            using (WebClient client = new WebClient())
                                return client.DownloadData(uri);
                        }
                        return File.ReadAllBytes(PathHelper.ResolveProgramFolderRelativePath(location));
                    case ImageSourceEnum.Database:
                        object data = value.Evaluate(report, row);
                        if (mimeType == null)
                            report.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_Image_DatabaseNoMimeType"));
                        if (data is string text)
                            return Convert.FromBase64String(text);
                        if (!(data is byte[] bytes))
                        {
                            if (data != null)
                                report.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_Image_DatabaseNotImage"));
                            return null;
                        }
                        return bytes;
                    case ImageSourceEnum.Shared:
                        string id = value.EvaluateString(report, row);
                        if (!Guid.TryParse(id, out Guid sharedImageId))
                        {
                            report.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Image_SharedImageBadGuid"), id));
                            return null;
                        }
                        byte[] shared = Connector.Current == null ? null : Connector.Current.GetSharedImageBytesById(sharedImageId);
                        if (shared == null)
                            report.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Image_SharedImageNoFound"), sharedImageId));
                        return shared;
                    default:
                        return null;
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is WebException || ex is FormatException || ex is ArgumentException)
            {
                report.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Image_UnableToLoadFormat"), ex.Message));
                return null;
            }
        }

        internal static string GetMimeType(string extension)
        {
            switch ((extension ?? string.Empty).TrimStart('.').ToLowerInvariant())
            {
                case "jpg":
                case "jpeg": return "image/jpeg";
                case "gif": return "image/gif";
                case "bmp": return "image/bmp";
                case "tif":
                case "tiff": return "image/tiff";
                case "emf": return "image/x-emf";
                case "wmf": return "image/x-wmf";
                default: return "image/png";
            }
        }

        internal static ImageFormat GetImageFormat(string mimeType)
        {
            switch ((mimeType ?? string.Empty).ToLowerInvariant())
            {
                case "image/jpeg":
                case "image/jpg": return ImageFormat.Jpeg;
                case "image/gif": return ImageFormat.Gif;
                case "image/bmp": return ImageFormat.Bmp;
                case "image/tiff": return ImageFormat.Tiff;
                case "image/x-emf": return ImageFormat.Emf;
                case "image/x-wmf": return ImageFormat.Wmf;
                default: return ImageFormat.Png;
            }
        }
    }
}
