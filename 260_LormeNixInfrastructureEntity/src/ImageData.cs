/*
 * Holds an image's bytes with its Guid, a flag and a SQL binary timestamp. Only Image can change
 * after construction; the id, flag and timestamp stay as whichever constructor set them.
 */
using System;
using System.Data.SqlTypes;

namespace LormeNix.Infrastructure.Entity
{
    public class ImageData
    {
        private Guid _imageId;
		private bool _isLormeNixImage;
        private byte[] _image;
		/// <summary>
		/// SqlBinary can itself hold SQL null, which is how the public constructor's null argument
		/// is kept.
		/// </summary>
		private SqlBinary _timestamp;

        /// <summary>
        /// Public images are never LormeNix images and carry a null timestamp. Only internal code
        /// may set those two values.
        /// </summary>
        public ImageData(Guid id, byte [] image) : this(id, image, false, null)
        {
        }

        internal ImageData(Guid id, byte[] image, bool isLormeNixImage, SqlBinary timestamp)
        {
            _imageId = id;
            // The array is kept by reference, so later changes by the caller to that array show in
            // Image.
            _image = image;
            _isLormeNixImage = isLormeNixImage;
			_timestamp = timestamp;
        }

        public bool IsLormeNixImage
        {
            get
            {
                return _isLormeNixImage;
            }
        }

        public byte[] Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }

        public Guid ImageId
        {
            get
            {
                return _imageId;
            }
        }

        public SqlBinary Timestamp
        {
            get
            {
                return _timestamp;
            }
        }
    }
}
