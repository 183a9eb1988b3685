using System;
using System.Data.SqlTypes;
using System.IO;
using System.IO.Packaging;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Media.Imaging;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.SystemHelper;
using System.Globalization;

namespace LormeNix.Reporting.BusinessEntities.ImageLibrary
{
    /// <summary>
    /// Stores data about an image stored in the Shared Image library.
    /// </summary>
    [Serializable]
    public class SharedImage : BaseLormeNixOwnedEntity, ILocalizableEntity
    {
        #region Constants
        /// <summary>
        /// The file path of shared images in zip file
        /// </summary>
        private const string SharedImageFilesPath = "/SharedImages/";

        /// <summary>
        /// Thumbnail string for naming file
        /// </summary>
        private const string ThumbnailSuffix = "thumbnail";
        #endregion

        #region Private Properties
        /// <summary>
        /// Fixed at 64 by 64 pixels and exposed read-only, so thumbnail producers share one limit.
        /// </summary>
        private static uint _MaxThumbnailWidth = 64;
        private static uint _MaxThumbnailHeight = 64;
        #endregion

        #region Public Properties
        /// <summary>
        /// Max size for a thumbnail will be 64x64 (256x256 originally, but this causes issues for deserialisation in .NET 3.5)
        /// </summary>
        public static uint MaxThumbnailWidth { get { return _MaxThumbnailWidth; } }

        /// <summary>
        /// Max size for a thumbnail will be 64x64 (256x256 originally, but this causes issues for deserialisation in .NET 3.5)
        /// </summary>
        public static uint MaxThumbnailHeight { get { return _MaxThumbnailHeight; } }
        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public SharedImage()
        {
        }

        /// <summary>
        /// Constructor taking connector category.
        /// </summary>
        /// <param name="category">The connector category.</param>
        public SharedImage(SharedImageCategory category)
        {
            // The category is required here; its id and reference are set together so they cannot
            // disagree.
            if (category == null)
                throw new ArgumentNullException("category");
            SharedImageCategoryId = category.Id;
            SharedImageCategory = category;
        }

        /// <summary>
        /// Used by ORM to create data bound objects.
        /// </summary>
        /// <param name="id">the GUID id to be used</param>
        /// <param name="name">the text name of the item</param>
        /// <param name="thumbnailBytes">binary representation of the thumbnail image</param>
        /// <param name="dataLocation">the location of the image data (Database, File, Embedded)</param>
        /// <param name="imagePath">the path to the image file</param>
        /// <param name="sharedImageCategoryId">The optional category of the shared image.</param>
        /// <param name="blockId">The optional block assigned to the shared image.</param>
        /// <param name="timestamp">The value used for optimistic concurrency</param>
        /// <param name="isUserDefined">True if the entity is allocated by the client, false if the entity is defined by LormeNix</param>
        /// <param name="isActive">True if the entity can be used in the client, false if it is hidden from users</param>
        public SharedImage(Guid id, string name, byte[] thumbnailBytes, DataLocation dataLocation, string imagePath,
            Guid sharedImageCategoryId, Guid? blockId, SqlBinary timestamp, bool isUserDefined, bool isActive) : 
            base(id, isUserDefined, isActive)
        {
            // Fields are assigned directly so ORM construction raises no change notifications.
            _name = name;
            _thumbnailBytes = thumbnailBytes;
            _dataLocation = dataLocation;
            _imagePath = imagePath;
            _sharedImageCategoryId = sharedImageCategoryId;
            _blockId = blockId;
            TimeStamp = timestamp;
        }
        #endregion

        #region Name
        /// <summary>
        /// Field for Name property
        /// </summary>
        private string _name;

        /// <summary>
        /// Gets or sets the name of the item.
        /// </summary>
        public string Name
        {
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
            get { return _name; }
        }
        #endregion

        #region ThumbnailBytes
        /// <summary>
        /// Field for ThumbnailBytes property
        /// </summary>
        private byte[] _thumbnailBytes;

        /// <summary>
        /// Gets or sets the image binary data.
        /// </summary>
        public byte[] ThumbnailBytes
        {
            set
            {
                // Compares array references only, so setting a new array with the same bytes still
                // clears the cache and raises a change.
                if (_thumbnailBytes != value)
                {
                    _thumbnailBytes = value;
                    // Clears the cached bitmap so the next read rebuilds it from the new bytes.
                    _thumbnailBitmapImage = null;
                    OnPropertyChanged("ThumbnailBytes");
                }
            }
            get { return _thumbnailBytes; }
        }
        #endregion

        #region ThumbnailBitmapImage
        /// <summary>
        /// Field for ThumbnailBitmapImage property
        /// </summary>
        [NonSerialized]
        [ClientOnly]
        private BitmapImage _thumbnailBitmapImage;

        /// <summary>
        /// Gets a thumbnail from the image bytes.
        /// </summary>
        public BitmapImage ThumbnailBitmapImage
        {
            get
            {
                // Built lazily once per byte array; it stays null if decoding fails and is retried
                // on the next read.
                if (_thumbnailBitmapImage == null)
                    _thumbnailBitmapImage = CreateBitmapImageFromBytes(_thumbnailBytes);
                return _thumbnailBitmapImage;
            }
        }
        #endregion

        #region DataLocation
        /// <summary>
        /// Field for DataLocation property
        /// </summary>
        private DataLocation _dataLocation;

        /// <summary>
        /// Gets or sets the location of the image data (Database, File, Embedded)
        /// </summary>
        public DataLocation DataLocation
        {
            set
            {
                if (_dataLocation != value)
                {
                    _dataLocation = value;
                    OnPropertyChanged("DataLocation");
                }
            }
            get { return _dataLocation; }
        }
        #endregion

        #region ImagePath
        /// <summary>
        /// Field for ImagePath property
        /// </summary>
        private string _imagePath;

        /// <summary>
        /// Gets or sets the path to the image file
        /// </summary>
        public string ImagePath
        {
            set
            {
                if (_imagePath != value)
                {
                    _imagePath = value;
                    OnPropertyChanged("ImagePath");
                }
            }
            get { return _imagePath; }
        }
        #endregion

        #region ImageBytes
        /// <summary>
        /// Field for ImageBytes property
        /// </summary>
        private byte[] _imageBytes;

        /// <summary>
        /// Gets or sets the image binary data.
        /// </summary>
        public byte[] ImageBytes
        {
            set
            {
                // A reference comparison only; byte contents are compared in ImageBytesDifferent.
                if (_imageBytes != value)
                {
                    _imageBytes = value;
                    OnPropertyChanged("ImageBytes");
                }
            }
            get { return _imageBytes; }
        }
        #endregion
        #region SharedImageCategoryId
        /// <summary>
        /// Field for ShareImageCategoryId property
        /// </summary>
        private Guid _sharedImageCategoryId;

        /// <summary>
        /// Gets or sets the ID of its shared image category
        /// </summary>
        public Guid SharedImageCategoryId
        {
            set
            {
                if (_sharedImageCategoryId != value)
                {
                    _sharedImageCategoryId = value;
                    OnPropertyChanged("SharedImageCategoryId");
                }
            }
            get { return _sharedImageCategoryId; }
        }
        #endregion

        #region SharedImageCategory
        /// <summary>
        /// Field for SharedImageCategory property
        /// </summary>
        [Associate("_sharedImageCategoryId", true)]
        private SharedImageCategory _sharedImageCategory;

        /// <summary>
        /// Gets or sets the shared image category
        /// </summary>
        [Parent]
        public SharedImageCategory SharedImageCategory
        {
            set
            {
                // The id is kept in step with the reference, and clearing the category resets the
                // id to Guid.Empty.
                if (_sharedImageCategory != value)
                {
                    _sharedImageCategory = value;
                    if (_sharedImageCategory != null)
                        _sharedImageCategoryId = value.Id;
                    else
                        _sharedImageCategoryId = Guid.Empty;
                    // The event name matches the property name "SharedImageCategory".
                    OnPropertyChanged("SharedImageCategory");
                }
            }
            get { return _sharedImageCategory; }
        }
        #endregion
        #region BlockId
        /// <summary>
        /// Field for BlockId property
        /// </summary>
        private Guid? _blockId;

        /// <summary>
        /// Gets or sets the ID of related Block.
        /// </summary>
        public Guid? BlockId
        {
            set
            {
                if (_blockId != value)
                {
                    _blockId = value;
                    OnPropertyChanged("BlockId");
                }
            }
            get { return _blockId; }
        }
        #endregion
        #region LocalizationId
        /// <summary>
        /// Gets the ID of the entity for use with localization.
        /// [I've used the entity ID for the localization ID rather than the block GUID in case the block is deleted (to clarify for later if shared blocks are re-added)
        /// and another instance used].
        /// </summary>
        public Guid LocalizationId { get { return Id; } }
        #endregion
        #region UiName
        /// <summary>
        /// The previously loaded localized Name (or null if not loaded).
        /// </summary>
        [NonSerialized]
        private string _uiName;

        /// <summary>
        /// Gets the localized ME name of the entity.
        /// </summary>
        public string UiName { get { return LocalizableEntityHelper.GetLocalizationOrDefault(_uiName, _name); } set { LocalizableEntityHelper.UpdateLocalization(OnPropertyChanged, nameof(UiName), ref _uiName, value); } }
        #endregion
        #region UiDescription
        /// <summary>
        /// Description is not currently localizable.
        /// </summary>
        public string UiDescription
        {
            get { return null; }
            set { }
        }
        #endregion

        /// <summary>
        /// Gets or sets the human-readable display name of the entity.  This is only used for export to XML.
        /// </summary>
        public override string EntityDisplayName { get { return Name; } set { Name = value; } }

        /// <summary>
        /// Replaces the current image with a new one.
        /// </summary>
        public void ReplaceImage(string newImagePath, DataLocation dataLocation, byte[] imageBytes, byte[] thumbnailBytes)
        {
            // Each setter raises its own change event, so replacing an image can raise up to four
            // notifications.
            DataLocation = dataLocation;
            ImagePath = newImagePath;
            ImageBytes = imageBytes;
            ThumbnailBytes = thumbnailBytes;
        }

        #region Serialisation
        /// <summary>
        /// Saves the business entity to xml element
        /// </summary>
        /// <param name="writer">Xml element to save to</param>
        public override void SaveToXml(XmlWriter writer)
        {
            // Without a package, the image and thumbnail bytes are written inline into the XML.
            SaveToXml(writer, null);
        }

        /// <summary>
        /// Loads the business entity from xml element
        /// </summary>
        /// <param name="node">Object containing the business entity to be loaded</param>
        public override bool LoadXml(XmlNode node)
        {
            return LoadXml(node, null);
        }

        /// <summary>
        /// Saves a image to a package
        /// </summary>
        /// <param name="writer">Xml element to save to</param>
        /// <param name="package">the package to save</param>
        public void SaveToXml(XmlWriter writer, Package package)
        {
            string imagePathInPackage = null;
            // With a package, the bytes go into package parts and the XML records only the part
            // path.
            if (package != null)
            {
                // With no ImagePath the image is stored as JPEG.
                string imageExt = ".jpg";
                string mediaType = "image/jpeg";
                if (ImagePath != null)
                {
                    imageExt = Path.GetExtension(ImagePath);
                    mediaType = GetContentTypeOfImage(imageExt);
                }
                // Spaces are removed from the name; two images whose names differ only by spaces
                // map to the same part.
                imagePathInPackage = string.Format("{0}{1}{2}", SharedImageFilesPath, Name, imageExt).Replace(" ", string.Empty);
                PackagePart part;
                // The thumbnail part is the image path with "-thumbnail" added, for example
                // "/SharedImages/Logo.png-thumbnail".
                Uri u = new Uri(Uri.EscapeUriString(string.Format("{0}{1}{2}-{3}", SharedImageFilesPath, Name, imageExt, ThumbnailSuffix).Replace(" ", string.Empty)), UriKind.Relative);
                // Reuses an existing part so repeated saves into one package do not fail on a
                // duplicate URI.
                if (package.PartExists(u))
                    part = package.GetPart(u);
                else
                    part = package.CreatePart(u, mediaType, CompressionOption.Maximum);
                // Create truncates a reused part, so shorter new bytes leave no old trailing bytes
                // behind.
                using (Stream s = part.GetStream(FileMode.Create, FileAccess.Write))
                {
                    // A part is still created for a null thumbnail; it is simply left empty.
                    if (ThumbnailBytes != null)
                        s.Write(ThumbnailBytes, 0, ThumbnailBytes.Length);
                }
                // The full image part is only created when image bytes are present.
                if (ImageBytes != null)
                {
                    u = new Uri(Uri.EscapeUriString(imagePathInPackage), UriKind.Relative);
                    if (package.PartExists(u))
                        part = package.GetPart(u);
                    else
                        part = package.CreatePart(u, mediaType, CompressionOption.Maximum);
                    using (Stream s = part.GetStream(FileMode.Create, FileAccess.Write))
                        s.Write(ImageBytes, 0, ImageBytes.Length);
                }
            }

            writer.WriteStartElement("SharedImage");
            XmlHelper.WriteGuidElement(writer, "Id", Id);
            writer.WriteElementString("Name", Name);
            writer.WriteElementString("DataLocation", DataLocation.ToString());
            writer.WriteElementString("ImagePath", ImagePath);
            // The package path and the inline byte elements are mutually exclusive on export.
            if (imagePathInPackage != null)
                writer.WriteElementString("ImagePathInPackage", imagePathInPackage);
            else
            {
                if (ThumbnailBytes != null)
                {
                    writer.WriteStartElement("ThumbnailBytes");
                    // Bytes are wrapped by XmlSerializer, which ImageDeserialize reverses from the
                    // element's inner XML.
                    XmlSerializer xs = new XmlSerializer(typeof (byte[]));
                    xs.Serialize(writer, ThumbnailBytes);
                    writer.WriteEndElement();
                }
                if (ImageBytes != null)
                {
                    writer.WriteStartElement("ImageBytes");
                    XmlSerializer xs = new XmlSerializer(typeof (byte[]));
                    xs.Serialize(writer, ImageBytes);
                    writer.WriteEndElement();
                }
            }
            XmlHelper.WriteGuidElement(writer, "SharedImageCategoryId", SharedImageCategoryId);
            XmlHelper.WriteNullableGuidElement(writer, "BlockId", BlockId);
            // Booleans are written as "True" or "False", which bool.TryParse reads back.
            writer.WriteElementString("IsUserDefined", IsUserDefined.ToString());
            writer.WriteElementString("IsActive", IsActive.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Loads an image from a package
        /// </summary>
        /// <param name="node">Xml element to load from</param>
        /// <param name="package">the package to load</param>
        public bool LoadXml(XmlNode node, Package package)
        {
            // Resets all fields first so values from an earlier load cannot survive into this one.
            Initialise();
            string imagePathInPackage = null;
            if (node != null)
            {
                XmlElement element = node as XmlElement;
                if (element != null)
                {
                    if (element.LocalName == "SharedImage")
                    {
                        Guid se = Guid.Empty;
                        for (XmlNode child = element.FirstChild; child != null; child = child.NextSibling)
                        {
                            XmlElement childElement = child as XmlElement;
                            // Empty elements are skipped and keep the defaults set by Initialise.
                            if ((childElement != null) && (!childElement.IsEmpty))
                            {
                                switch (childElement.LocalName)
                                {
                                    case "Id":
                                        // An unparseable Id leaves Guid.Empty, which makes the
                                        // whole load report failure.
                                        Guid.TryParse(childElement.InnerText, out se);
                                        break;
                                    case "Name":
                                        // Assigned to the field directly, so loading the name
                                        // raises no change notification.
                                        _name = childElement.InnerText;
                                        break;
                                    case "ThumbnailBytes":
                                        ThumbnailBytes = ImageDeserialize(childElement);
                                        break;
                                    case "DataLocation":
                                        DataLocation location;
                                        if (Enum.TryParse(childElement.InnerText, out location))
                                            DataLocation = location;
                                        break;
                                    case "ImagePath":
                                        ImagePath = childElement.InnerText;
                                        break;
                                    case "ImagePathInPackage":
                                        imagePathInPackage = childElement.InnerText;
                                        break;
                                    case "ImageBytes":
                                        ImageBytes = ImageDeserialize(childElement);
                                        break;
                                    case "SharedImageCategoryId":
                                        // Unlike Id, this throws FormatException on malformed
                                        // text.
                                        _sharedImageCategoryId = new Guid(childElement.InnerText);
                                        break;
                                    case "BlockId":
                                        _blockId = new Guid(childElement.InnerText);
                                        break;
                                    case "IsUserDefined":
                                        bool isUserDefined;
                                        if (bool.TryParse(childElement.InnerText, out isUserDefined))
                                            IsUserDefined = isUserDefined;
                                        break;
                                    case "IsActive":
                                        bool isActive;
                                        if (bool.TryParse(childElement.InnerText, out isActive))
                                            IsActive = isActive;
                                        break;
                                }
                            }
                        }
                        // Fields have already been overwritten when the Id is missing, yet the
                        // method still returns false.
                        if (se != Guid.Empty)
                        {
                            _id = se;
                            // Package bytes, read after the child loop, override any inline bytes.
                            if ((package != null) && (!string.IsNullOrEmpty(imagePathInPackage)))
                            {
                                // Escaped again because the stored path was written unescaped,
                                // matching how the part URI was built on save.
                                imagePathInPackage = Uri.EscapeUriString(imagePathInPackage);
                                Uri uriImageFile = new Uri(imagePathInPackage, UriKind.Relative);
                                if (package.PartExists(uriImageFile))
                                {
                                    // The streams are disposed after use, and reads repeat until
                                    // the whole array is filled.
                                    using (Stream imageStream = package.GetPart(uriImageFile).GetStream(FileMode.Open, FileAccess.Read))
                                    {
                                        ImageBytes = new Byte[imageStream.Length];
                                        ReadFully(imageStream, ImageBytes);
                                    }
                                }
                                // The thumbnail part name is derived from the escaped image path;
                                // it is looked up even when no image part exists.
                                Uri uriThumbnailFile = new Uri(string.Format("{0}-{1}", imagePathInPackage, ThumbnailSuffix), UriKind.Relative);
                                if (package.PartExists(uriThumbnailFile))
                                {
                                    using (Stream thumbnailStream = package.GetPart(uriThumbnailFile).GetStream(FileMode.Open, FileAccess.Read))
                                    {
                                        ThumbnailBytes = new Byte[thumbnailStream.Length];
                                        ReadFully(thumbnailStream, ThumbnailBytes);
                                    }
                                }
                            }
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        #endregion

        #region Slow-Moving Dirty Flags
        /// <summary>
        /// Compares only specific fields to see if the block has changed.
        /// </summary>
        /// <param name="context">The chnage detection context</param>
        /// <param name="target">The target entity to compare this entity with.</param>
        /// <returns>True if there is a difference</returns>
        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            // Null means the target is not a SharedImage, so the base comparison decides.
            bool? isDirty = null;
            var shareImage = target as SharedImage;
            if (shareImage != null)
            {
                // ImageBytes is not compared, so changing only the full image bytes does not mark
                // the entity dirty.
                if (_name != shareImage._name)
                    isDirty = true;
                else if (ImageBytesDifferent(_thumbnailBytes, shareImage._thumbnailBytes))
                    isDirty = true;
                else if (_dataLocation != shareImage._dataLocation)
                    isDirty = true;
                else if (_imagePath != shareImage._imagePath)
                    isDirty = true;
                else if (_sharedImageCategoryId != shareImage._sharedImageCategoryId)
                    isDirty = true;
                else if (_blockId != shareImage._blockId)
                    isDirty = true;
                else if (IsUserDefined != shareImage.IsUserDefined)
                    isDirty = true;
                else if (IsActive != shareImage.IsActive)
                    isDirty = true;
                else
                    isDirty = false;
            }
            return isDirty;
        }
        #endregion
        #region Utility Functions
        /// <summary>
        /// Initialises a shared image instance
        /// </summary>
        private void Initialise()
        {
            _name = string.Empty;
            _thumbnailBytes = null;
            _thumbnailBitmapImage = null;
            _imageBytes = null;
            _dataLocation = DataLocation.Undefined;
            _imagePath = string.Empty;
            _sharedImageCategoryId = Guid.Empty;
            _sharedImageCategory = null;
            _blockId = null;
            // Goes through the setters, so resetting may raise IsUserDefined and IsActive
            // notifications.
            IsUserDefined = true;
            IsActive = true;
        }

        /// <summary>
        /// Deserializes the bytes of an image from an xml element
        /// </summary>
        /// <param name="element">The element containing image data</param>
        private byte[] ImageDeserialize(XmlElement element)
        {
            if (element != null)
            {
                // Reads the inner XML, which is the serializer's own root element, as a separate
                // document.
                using (StringReader stringReader = new StringReader(element.InnerXml))
                {
                    using (var xmlReader = XmlReader.Create(stringReader))
                    {
                        XmlSerializer xs = new XmlSerializer(typeof(byte[]));
                        return (byte[])xs.Deserialize(xmlReader);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the ContentType of a image format .
        /// </summary>
        private static string GetContentTypeOfImage(string fileExt)
        {
            // Unknown extensions, and ".jpeg" or ".tif", fall back to JPEG.
            string contentType = "image/jpeg";
            // Path.GetExtension returns "" for a name with no extension, which also falls back to
            // JPEG.
            switch (fileExt.ToLower(CultureInfo.InvariantCulture))
            {
                case ".bmp": contentType = "image/bmp"; break;
                case ".emf": contentType = "image/emf"; break;
                case ".exif": contentType = "image/exif"; break;
                case ".gif": contentType = "image/gif"; break;
                case ".ico": contentType = "image/ico"; break;
                case ".jpg": contentType = "image/jpeg"; break;
                case ".png": contentType = "image/png"; break;
                case ".tiff": contentType = "image/tiff"; break;
                case ".wmf": contentType = "image/wmf"; break;
            }

            return contentType;
        }

        /// <summary>
        /// Returns a System.Windows.Media.Imaging.BitmapImage from a byte array
        /// </summary>
        /// <param name="imageBytes">Image bytes</param>
        /// <returns>System.Windows.Media.Imaging.BitmapImage instance or null if error</returns>
        public static BitmapImage CreateBitmapImageFromBytes(byte[] imageBytes)
        {
            BitmapImage bitmapImage;
            try
            {
                bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                // Null bytes make the MemoryStream constructor throw, and the catch turns that
                // into a null result.
                bitmapImage.StreamSource = new MemoryStream(imageBytes);
                bitmapImage.EndInit();
                // Freezing makes the bitmap read-only so it can be shared across threads.
                bitmapImage.Freeze();
            }
            catch
            {
                // Any decode error yields null instead of an exception, so bindings show no image.
                bitmapImage = null;
            }
            return bitmapImage;
        }

        /// <summary>
        /// Checks if two image bytes are different
        /// </summary>
        /// <param name="lhs">first image byte array</param>
        /// <param name="rhs">second image byte array</param>
        private static bool ImageBytesDifferent(byte[] lhs, byte[] rhs)
        {
            // Two nulls count as equal; null against an array counts as different.
            if (lhs == null)
                return rhs != null;

            // A length check first avoids the byte loop for arrays of different sizes.
            if (rhs == null || lhs.Length != rhs.Length)
                return true;

            for (int i = 0; i < lhs.Length; ++i)
            {
                if (lhs[i] != rhs[i])
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Reads from a stream until the buffer is filled or the stream ends
        /// </summary>
        /// <param name="stream">The stream to read from</param>
        /// <param name="buffer">The buffer to fill</param>
        internal static void ReadFully(Stream stream, byte[] buffer)
        {
            int offset = 0;
            while (offset < buffer.Length)
            {
                int read = stream.Read(buffer, offset, buffer.Length - offset);
                if (read <= 0)
                    break;
                offset += read;
            }
        }
        #endregion		
    }
}
