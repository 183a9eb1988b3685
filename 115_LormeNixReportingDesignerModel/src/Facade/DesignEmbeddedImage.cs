/*
 * Wraps an engine embedded image and exposes its name, MIME type and image bytes for editing. The
 * engine keeps the image as a base64 string. ImageData decodes it on first read and caches the
 * bytes, and the setter re-encodes into the engine string only when the new bytes differ, so the
 * cache and the string agree when ToXml runs.
 */
using System;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// The DesignEmbedded image class is a wrapper around the Embedded image class in the ReportEngine library.
    /// </summary>
    /// 

    public class DesignEmbeddedImage : BaseDesignItem
    {
        #region Instance data

        /// <summary>
        /// Engine object holding the name, MIME type and base64 image string.
        /// </summary>
        private EmbeddedImage _rdlEmbeddedImage;
        /// <summary>
        /// Decoded bytes, null until ImageData is first read, so decoding waits until the bytes are
        /// needed.
        /// </summary>
        private byte[] _imageData;

        #endregion

        #region Constructors

        internal DesignEmbeddedImage(BaseDesignItem parent, EmbeddedImage rdlEmbeddedImage) : base(parent, rdlEmbeddedImage)
        {
            _rdlEmbeddedImage = rdlEmbeddedImage;
            _imageData = null;
        }
        #endregion

        #region Public properties


        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public string Name
        {
            // Name is read from and written to the Nm member of the engine object's Name.
            get { return _rdlEmbeddedImage.Name.Nm; }
            set
            {
                if (_rdlEmbeddedImage.Name.Nm != value)
                {
                    _rdlEmbeddedImage.Name.Nm = value;
                    base.OnPropertyChanged("Name");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public string MIMEType
        {
            get { return _rdlEmbeddedImage.MIMEType; }
            set
            {
                if (_rdlEmbeddedImage.MIMEType != value)
                {
                    _rdlEmbeddedImage.MIMEType = value;
                    // The event name matches the property name, so bindings to
                    // MIMEType see this notification.
                    base.OnPropertyChanged("MIMEType");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public byte[] ImageData
        {
            get 
            {
                if (_imageData == null)
                {
                    // The engine string must be valid base64, since Convert.FromBase64String
                    // throws FormatException otherwise.
                    _imageData = Convert.FromBase64String(_rdlEmbeddedImage.ImageData);
                }
                return _imageData;
            }
            set
            {
                bool changed = false;
                // Reading through the property decodes the stored image first if needed, so the
                // comparison sees the current bytes. Example: current [1,2,3] and new [1,2,4]
                // differ at index 2, so changed is set; equal arrays leave the engine string and
                // the event untouched.
                byte[] data = this.ImageData;
                if (data.Length == value.Length)
                {
                    for (int ii=0; ii < data.Length; ii++)
                    {
                        if (data[ii] != value[ii])
                        {
                            changed = true;
                            break;
                        }
                    }
                }
                else
                {
                    changed = true;
                }

                if (changed)
                {
                    // The caller's array becomes the cache, and its base64 form replaces the
                    // engine string.
                    _imageData = value;
                    _rdlEmbeddedImage.ImageData = Convert.ToBase64String(_imageData);
                    base.OnPropertyChanged("ImageData");
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                // An image counts as populated when its name is not empty.
                return !string.IsNullOrEmpty(Name);
            }
        }
        #endregion

        #region Overridden methods

        /// <summary>
        /// Name is written as an attribute, and ImageData is written from the engine's base64
        /// string rather than from the cached bytes.
        /// </summary>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("EmbeddedImage");
            writer.WriteAttributeString("Name", this.Name);

            RdlPersistenceHelper.Serialize(writer, "MIMEType", this.MIMEType);
            RdlPersistenceHelper.Serialize(writer, "ImageData", _rdlEmbeddedImage.ImageData);

            writer.WriteEndElement();
        }
        #endregion
    }
}
