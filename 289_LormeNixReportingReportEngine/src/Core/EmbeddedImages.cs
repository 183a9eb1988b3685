using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The EmbeddedImages of a definition: images carried in the document, by name.
    /// </summary>
    [Serializable]
    internal class EmbeddedImages : ReportLink
    {
        private readonly List<EmbeddedImage> _items = new List<EmbeddedImage>();

        internal EmbeddedImages(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (xNode.Name != "EmbeddedImage")
                {
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedImages_UnknownElement"), xNode.Name));
                    continue;
                }
                EmbeddedImage image = new EmbeddedImage(reportDefinition, this, xNode);
                if (image.Name == null)
                    continue;
                if (this[image.Name.Nm] != null)
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedImage_Duplicate"), image.Name));
                else
                    _items.Add(image);
            }
        }

        internal EmbeddedImage this[string name]
        {
            get { return name == null ? null : _items.Find(image => string.Equals(image.Name.Nm, name, StringComparison.Ordinal)); }
        }

        /// <summary>
        /// The images in the order written, which the designer edits in place.
        /// </summary>
        internal List<EmbeddedImage> Items { get { return _items; } }
    }

    /// <summary>
    /// One embedded image: its MIME type and its bytes, written in base 64.
    /// </summary>
    [Serializable]
    internal class EmbeddedImage : ReportLink
    {
        internal EmbeddedImage(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            string name = node.Attributes?["Name"]?.Value;
            Name = name == null ? null : new Name(name);
            if (Name == null)
                OwnerReport.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedImage_UnspecifiedName"));
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "MIMEType":
                        MIMEType = xNode.InnerText;
                        break;
                    case "ImageData":
                        try
                        {
                            Convert.FromBase64String(xNode.InnerText);
                            ImageData = xNode.InnerText;
                        }
                        catch (FormatException)
                        {
                            OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedImage_RequiredImageData"), Name));
                        }
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedImage_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (MIMEType == null)
                OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedImage_RequiredMIMEType"), Name));
        }

        internal Name Name { get; }

        internal string MIMEType { get; set; }

        /// <summary>
        /// The image's bytes as written, in base 64.
        /// </summary>
        internal string ImageData { get; set; }

        /// <summary>
        /// The image's bytes, or null when it has none.
        /// </summary>
        internal byte[] ImageBytes { get { return ImageData == null ? null : Convert.FromBase64String(ImageData); } }
    }
}
