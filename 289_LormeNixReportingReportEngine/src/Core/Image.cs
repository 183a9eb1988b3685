using System;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// An Image item: a picture from the definition, a file or address, the data or the suite's
    /// shared images, sized and aligned in its box.
    /// </summary>
    [Serializable]
    public class Image : ReportItem
    {
        private ImageSourceEnum _imageSource = ImageSourceEnum.None;
        private Expression _value;
        private Expression _mimeType;
        private ImageSizingEnum _sizing = ImageSizingEnum.AutoSize;
        private ImageAlignment _alignment = ImageAlignment.TopLeft;

        internal Image(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Source":
                        _imageSource = Style.ParseEnum(xNode.InnerText, ImageSourceEnum.None);
                        if (_imageSource == ImageSourceEnum.None)
                            OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Image_UnexpectedImageSourceFormat"), xNode.InnerText));
                        break;
                    case "Value":
                        _value = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        break;
                    case "MIMEType":
                        _mimeType = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    case "Sizing":
                        _sizing = Style.ParseEnum(xNode.InnerText, ImageSizingEnum.AutoSize);
                        break;
                    case "Alignment":
                        _alignment = Style.ParseEnum(xNode.InnerText, ImageAlignment.TopLeft);
                        break;
                    default:
                        if (!ReportItemElement(xNode))
                            OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Image_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (_imageSource == ImageSourceEnum.None)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Image_RequiredSource"));
            if (_value == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Image_RequiredValue"));
        }

        internal ImageSourceEnum ImageSource { get { return _imageSource; } set { _imageSource = value; } }

        internal ImageSizingEnum Sizing { get { return _sizing; } set { _sizing = value; } }

        internal ImageAlignment Alignment { get { return _alignment; } set { _alignment = value; } }

        internal override void FinalPass()
        {
            base.FinalPass();
            _value?.FinalPass();
            _mimeType?.FinalPass();
        }

        private byte[] GetImageBytes(Report report, Row row, out string mimeType)
        {
            mimeType = null;
            if (_value == null)
                return null;
            return ImageHelper.GetImageData(report, row, OwnerReport, _imageSource, _value, _mimeType, out mimeType);
        }

        internal override void Run(IPresent ip, Row row)
        {
            Report report = ip.Report();
            byte[] data = GetImageBytes(report, row, out string mimeType);
            using (Stream stream = data == null ? null : new MemoryStream(data, false))
                ip.Image(this, row, mimeType, stream);
        }

        internal override void RunPage(Pages pages, Row row)
        {
            Report report = pages.Report;
            if (IsHidden(report, row))
                return;
            SetPagePositionBegin(pages);
            byte[] data = GetImageBytes(report, row, out string mimeType);
            if (data == null)
                return;

            int samplesW;
            int samplesH;
            try
            {
                using (MemoryStream stream = new MemoryStream(data, false))
                using (System.Drawing.Image picture = System.Drawing.Image.FromStream(stream))
                {
                    samplesW = picture.Width;
                    samplesH = picture.Height;
                }
            }
            catch (ArgumentException ex)
            {
                report.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Image_LoadFailed"), Name == null ? null : Name.Nm, ex.Message));
                return;
            }

            PageImage pageImage = new PageImage(ImageHelper.GetImageFormat(mimeType), data, samplesW, samplesH, this);
            pageImage.Sizing = _sizing;
            pageImage.Alignment = _alignment;
            if (_imageSource == ImageSourceEnum.External)
                pageImage.EvaluatedURL = _value.EvaluateString(report, row);
            SetPagePositionAndStyle(report, pageImage, row, pages);
            if (_sizing == ImageSizingEnum.AutoSize)
            {
                pageImage.W = RSize.Convert(samplesW, RSizeUnit.Pixels, RSizeUnit.Points) + pageImage.SI.PaddingLeft + pageImage.SI.PaddingRight;
                pageImage.H = RSize.Convert(samplesH, RSizeUnit.Pixels, RSizeUnit.Points) + pageImage.SI.PaddingTop + pageImage.SI.PaddingBottom;
            }
            if (EnforceMinimumSpaceRequirements(pages, report, row, pageImage) && YParents != null)
                pageImage.Y = pages.CurrentPage.YOffset;
            SizeFinalPass(report, pageImage, pages, row);
            if (pageImage.Excluded)
                return;
            pages.CurrentPage.AddObject(pageImage);
            SetPagePositionEnd(pages, pageImage.Y + pageImage.H);
        }

        internal Expression Value { get { return _value; } set { _value = value; } }

        internal Expression MIMEType { get { return _mimeType; } set { _mimeType = value; } }
    }
}
