#pragma warning disable 1591

namespace LormeNix.Reporting.View.Themes {
    
    
    /// <summary>
    /// Toolbar
    /// </summary>
    public partial class Toolbar : global::System.Windows.ResourceDictionary {
        
        private const string _suiteCommonControlsResourceDictionaryUri = "LormeNix.Common.Resources;component/Themes/Default/Control.xaml";
        private const string _suiteCommonCustomControlsResourceDictionaryUri = "LormeNix.Common.Resources;component/Themes/Default/CustomControls.xaml";

        private readonly string[] _resourceDictionaryUris = new string[] { _suiteCommonControlsResourceDictionaryUri, _suiteCommonCustomControlsResourceDictionaryUri };

        /// <summary>
        /// Merges the common control resource dictionaries.
        /// </summary>
        public Toolbar() {
            foreach (string uri in _resourceDictionaryUris) {
                var resourceDictionary = global::System.Windows.Application.LoadComponent(new global::System.Uri(uri, global::System.UriKind.Relative)) as global::System.Windows.ResourceDictionary;
                if (resourceDictionary != null) {
                    MergedDictionaries.Add(resourceDictionary);
                }
            }
        }
    }
}

namespace LormeNix.Reporting.View.Themes.Converters {
    using System;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;
    
    
    /// <summary>
    /// EnumItemToStringValueConverter
    /// </summary>
    public class EnumItemToStringValueConverter : global::System.Windows.Data.IValueConverter {
        
        public object Convert(object value, global::System.Type targetType, object parameter, global::System.Globalization.CultureInfo culture) {
            var result = string.Empty;
            if (value is LormeNix.Reporting.BusinessEntities.Output.FileType)
            {
                switch ((LormeNix.Reporting.BusinessEntities.Output.FileType)value)
                {
                    case LormeNix.Reporting.BusinessEntities.Output.FileType.Pdf:
                        result = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DeliveryDefinition_FileType_PDF");
                        break;
                    case LormeNix.Reporting.BusinessEntities.Output.FileType.Html:
                        result = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DeliveryDefinition_FileType_HTML");
                        break;
                    case LormeNix.Reporting.BusinessEntities.Output.FileType.Xml:
                        result = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DeliveryDefinition_FileType_XML");
                        break;
                    case LormeNix.Reporting.BusinessEntities.Output.FileType.Csv:
                        result = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DeliveryDefinition_FileType_CSV");
                        break;
                    case LormeNix.Reporting.BusinessEntities.Output.FileType.Etp:
                        result = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DeliveryDefinition_FileType_ETP");
                        break;
                    case LormeNix.Reporting.BusinessEntities.Output.FileType.Xlsx:
                        result = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DeliveryDefinition_FileType_XLSX");
                        break;
                    default:
                        break;
                }
            }

            if (value is LormeNix.Reporting.BusinessEntities.Output.FileNameType)
            {
                switch ((LormeNix.Reporting.BusinessEntities.Output.FileNameType)value)
                {
                    case LormeNix.Reporting.BusinessEntities.Output.FileNameType.UseFileNameAsEntered:
                        result = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DeliveryDefinition_FileNameType_UseFileNameAsEntered");
                        break;
                    case LormeNix.Reporting.BusinessEntities.Output.FileNameType.AppendSequenceNumber:
                        result = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DeliveryDefinition_FileNameType_AppendSequenceNumber");
                        break;
                    case LormeNix.Reporting.BusinessEntities.Output.FileNameType.AppendDate:
                        result = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DeliveryDefinition_FileNameType_AppendDate");
                        break;
                    case LormeNix.Reporting.BusinessEntities.Output.FileNameType.AppendDateAndTime:
                        result = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DeliveryDefinition_FileNameType_AppendDateAndTime");
                        break;
                    default:
                        break;
                }
            }

            if (value is LormeNix.Reporting.BusinessEntities.Output.FileExistsAction)
            {
                switch ((LormeNix.Reporting.BusinessEntities.Output.FileExistsAction)value)
                {
                    case LormeNix.Reporting.BusinessEntities.Output.FileExistsAction.OverwriteTheExistingFile:
                        result = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DeliveryDefinition_FileExistsAction_OverwriteTheExistingFile");
                        break;
                    case LormeNix.Reporting.BusinessEntities.Output.FileExistsAction.FailTheProcessingOfTheReport:
                        result = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DeliveryDefinition_FileExistsAction_FailTheProcessingOfTheReport");
                        break;
                    case LormeNix.Reporting.BusinessEntities.Output.FileExistsAction.AppendTheNewData:
                        result = LormeNix.Reporting.Resources.ReportingResourceHelper.GetResourceString("DeliveryDefinition_FileExistsAction_AppendTheNewData");
                        break;
                    default:
                        break;
                }
            }

            return result;
        }
        
        public object ConvertBack(object value, global::System.Type targetType, object parameter, global::System.Globalization.CultureInfo culture) {
            return null;
        }
    }
}

namespace LormeNix.Reporting.View.Themes.Reporting.Converters {
    using LormeNix.Reporting.Services.PageProcessingService.Processing;
    using System;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Media;
    
    
    /// <summary>
    /// DrawingImageToScaledDrawingImageHeightConverter
    /// </summary>
    public class DrawingImageToScaledDrawingImageHeightConverter : global::System.Windows.Data.IValueConverter {
        
        public object Convert(object value, global::System.Type targetType, object parameter, global::System.Globalization.CultureInfo culture) {
            if (value == null)
            {
                return null;
            }

            var pageThumbnail = value as PageThumbnail;
            if (pageThumbnail == null || pageThumbnail.DrawingImage == null)
            {
                return null;
            }

            return pageThumbnail.DrawingImage.Height * pageThumbnail.Ratio;
        }
        
        public object ConvertBack(object value, global::System.Type targetType, object parameter, global::System.Globalization.CultureInfo culture) {
            return null;
        }
    }
    
    /// <summary>
    /// DrawingImageToScaledDrawingImageWidthConverter
    /// </summary>
    public class DrawingImageToScaledDrawingImageWidthConverter : global::System.Windows.Data.IValueConverter {
        
        public object Convert(object value, global::System.Type targetType, object parameter, global::System.Globalization.CultureInfo culture) {
            if (value == null)
            {
                return null;
            }

            var pageThumbnail = value as PageThumbnail;
            if (pageThumbnail == null || pageThumbnail.DrawingImage == null)
            {
                return null;
            }

            return pageThumbnail.DrawingImage.Width * pageThumbnail.Ratio;
        }
        
        public object ConvertBack(object value, global::System.Type targetType, object parameter, global::System.Globalization.CultureInfo culture) {
            return null;
        }
    }
}
