using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    /// <summary>
    /// This class holds configuration of a particular cutting scheme file for a facility
    /// </summary>
    [Serializable]
    public class CuttingScheme : BaseEntity, IParentId
    {
        #region Fields
        /// <summary>
        /// A facility can have several cutting scheme files; nothing in this class keeps IsDefault
        /// true for only one of them.
        /// </summary>
        private string _fileName;
        private bool _isDefault;
        private bool _isActive;
        private Guid _facilitiesId;
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets FileName property.
        /// </summary>
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                Set(ref _fileName, value, "FileName");
            }
        }
        /// <summary>
        /// Gets or sets IsDefault property.
        /// </summary>
        public bool IsDefault
        {
            get
            {
                return _isDefault;
            }
            set
            {
                Set(ref _isDefault, value, "IsDefault");
            }
        }
        /// <summary>
        /// Gets or sets IsActive property.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                Set(ref _isActive, value, "IsActive");
            }
        }
        /// <summary>
        /// Gets or sets FacilitiesId property.
        /// </summary>
        public Guid FacilitiesId
        {
            get
            {
                return _facilitiesId;
            }
            set
            {
                Set(ref _facilitiesId, value, "FacilitiesId");
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CuttingScheme()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Unique identifier for the Cutting Scheme file.</param>
        /// <param name="fileName">File Name for this Cutting Scheme.</param>
        /// <param name="isActive">Whether this Cutting Scheme is Active.</param>
        /// <param name="isDefault">Whether this Cutting Scheme is the facility's default Cutting Scheme.</param>
        /// <param name="facilitiesId">The facility this Cutting Scheme belongs to.</param>
        /// <param name="timeStamp">The timestamp of the Cutting Scheme.</param>
        public CuttingScheme(Guid id, string fileName, bool isActive, bool isDefault, Guid facilitiesId, SqlBinary timeStamp)
            : base(id)
        {
            // Id and timestamp mark the stored row, so this constructor is used for a row that
            // already exists.
            _fileName = fileName;
            _isActive = isActive;
            _isDefault = isDefault;
            _facilitiesId = facilitiesId;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="source">The object to copy.</param>
        public CuttingScheme(CuttingScheme source)
        {
            // The copy gets no Id and no TimeStamp, so it has the base defaults and is not tied to
            // the source's row.
            _fileName = source.FileName;
            _isActive = source.IsActive;
            _isDefault = source.IsDefault;
            _facilitiesId = source.FacilitiesId;
        }

        #endregion

        #region Interface Implementations

        /// <summary>
        /// ParentId property.
        /// </summary>
        public Guid ParentId
        {
            // The owning facility is reported as the parent, through IParentId.
            get { return _facilitiesId; }
        }
        #endregion
    }
}
