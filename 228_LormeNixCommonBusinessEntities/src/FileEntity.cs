/*
 * Carries a stored file's content blob, owner id, content type and timestamp on top of the
 * CacheableEntity base. The full constructor passes the id to the base and sets the remaining
 * fields directly. Afterwards only the OwnerId setter calls OnPropertyChanged, and only when the
 * new value differs from the current one.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities
{
    [Serializable]
    public class FileEntity : CacheableEntity, IStreamContentContainer
    {
        private Guid _ownerId;

        private MemoryBlob _streamContent;

        public FileEntity() : base()
        { }


        public FileEntity(Guid id, Guid ownerId, MemoryBlob streamContent, SqlBinary timeStamp)
            : base(id)
        {
            _ownerId = ownerId;
            _streamContent = streamContent;

            TimeStamp = timeStamp;
        }

        
        public Guid OwnerId
        {
            get { return _ownerId; }
            set
            {
                if (_ownerId != value)
                {
                    _ownerId = value;
                    OnPropertyChanged("OwnerId");
                }
            }
        }
        

        /// <summary>
        /// Assigning a new blob calls no OnPropertyChanged, unlike OwnerId.
        /// </summary>
        public MemoryBlob StreamContent
        {
            get { return _streamContent; }
            set { _streamContent = value; }
        }

        public ContentType ContentType { get; set; }
    }
}
