/*
 * Links a model to one image by id, with a usage and a label. It reaches the image record itself
 * through calls on TransactionManager.DefaultInstance into ImageDataBC for getting, setting and
 * deleting. Image does not cache the record: each read fetches it by the current ImageId. Writing
 * Image either stores the new record and adopts its id or clears the link through the ImageId
 * setter.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessEntities
{
    [Serializable]
    public sealed class ModelImageData : CacheableEntity
    {
        private readonly Guid _modelId;

        private Guid _imageId;

        private ImageUsages _usage;
        private string _label = string.Empty;
        
        public ModelImageData()
        { }

        /// <summary>
        /// Public callers get usage Invalid and an empty label; the constructor taking usage, label
        /// and timestamp is internal.
        /// </summary>
        public ModelImageData(Guid id, Guid modelId, Guid imageId)
            : this(id, modelId, imageId, ImageUsages.Invalid, string.Empty, null)
        {
        }

        internal ModelImageData(Guid id, Guid modelId, Guid imageId, ImageUsages usage, string label, SqlBinary timestamp)
            : base(id)
        {
            _modelId = modelId;
            _imageId = imageId;
            _usage = usage;
            _label = label;

            TimeStamp = timestamp;
        }

        public ImageUsages Usage
        {
            get
            {
                return _usage;
            }
            set
            {
                Set<ImageUsages>(ref _usage, value);
            }
        }

        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                Set<string>(ref _label, value);
            }
        }
        
        public Guid ModelId
        {
            get { return _modelId; }
        }

        public Guid ImageId
        {
            get { return _imageId; }
            set
            {
                // Clearing the id also deletes the currently linked image, which is fetched before
                // the id is reset. A non-empty id is accepted only if GetImage returns a record
                // for it and is otherwise ignored without error. This setter calls no
                // OnPropertyChanged.
                if (Guid.Empty == value)
                {
                    ImageData image = this.Image;
                    if (image != null)
                    {
                        TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<ImageData, ImageDataBC>(ImageDataBC.CustomFunction.DeleteImage, image);
                    }

                    _imageId = Guid.Empty;
                }
                else if (GetImage(value) != null)
                {
                    _imageId = value;
                }
            }
        }

        public ImageData Image
        {
            get
            {
                if (_imageId != Guid.Empty)
                {
                    return GetImage(_imageId);
                }
                
                return null;
            }
            set
            {
                if (value != null)
                {
                    TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<ImageData, ImageDataBC>(ImageDataBC.CustomFunction.SetImage, value);
                    _imageId = value.ImageId;
                }
                else
                {
                    // Going through ImageId means a null assignment deletes the image that was
                    // linked, not just the reference to it.
                    ImageId = Guid.Empty;
                }

                OnPropertyChanged("Image");
            }
        }

        private ImageData GetImage(Guid id)
        {
            return TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<ImageData, ImageDataBC>(ImageDataBC.CustomFunction.GetImage, id);
        }
    }
}
