using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities.Materials
{
    /// <summary>
    /// All proprietary materials must derive from this class.
    /// </summary>
    /// <remarks>
    /// A proprietary material is one that is sold and authored by a particular manufacturer
    /// e.g. hurricane clips.
    /// </remarks>
    [Serializable]
    [IncludeInOutputGroup("manufacturer")]
    public abstract class ProprietaryMaterial : Material, IProprietaryMaterial
    {
        #region Fields

        /// <summary>
        /// This is the key used to load _manufacturer through the Associate attribute. The two can
        /// drift apart, because ManufacturersId's setter does not touch _manufacturer.
        /// </summary>
        private Guid _manufacturersId;
        [Associate("_manufacturersId")]
        private Manufacturer _manufacturer;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProprietaryMaterial"/> class.
        /// </summary>
        public ProprietaryMaterial()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProprietaryMaterial"/> class.
        /// </summary>
        /// <param name="manufacturersId">The manufacturers id.</param>
        /// <remarks>If anything derives from this class they will have to create a constructor that calls this one
        /// so it is possible to reconstitute an instance of that derived class from the database (because a life saver
        /// object will call this constructor).  Visual Studio would normally write this constructor if the base class had 
        /// a default constructor, but no.  Unfortunately the life saver objects can't run unless they have a default constructor.</remarks>
        protected ProprietaryMaterial(Guid manufacturersId)
        {
            // The manufacturer object is not loaded here. It stays null until it is associated.
            _manufacturersId = manufacturersId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProprietaryMaterial"/> class.
        /// </summary>
        /// <param name="materialsID">The materials ID.</param>
        /// <param name="materialCategoriesID">The material categories ID.</param>
        /// <param name="manufacturersId">The manufacturers id.</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="alias">The alias.</param>
        /// <param name="extension">An arbitrary 256 character (which is more than it would ever need to be) material
        /// specific constraint that users may or may not use as they see fit.</param>
        /// <param name="timeStamp">The time stamp.</param>
        protected ProprietaryMaterial(Guid materialsID, Guid materialCategoriesID, Guid manufacturersId, string name, string description, string alias, string extension, Nullable<Guid> imagesID, Object image, bool isComposite, bool isUserDefined, bool isObsolete, SqlBinary timeStamp)
            : base(materialsID, materialCategoriesID, name, description, alias, extension, imagesID, image, isComposite, isUserDefined, isObsolete, timeStamp)
        {
            _manufacturersId = manufacturersId;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Get the manufacturer of this material.
        /// </summary>
        [ExcludeFromOutput]
        IManufacturer IProprietaryMaterial.Manufacturer
        {
            get
            {
                // This returns null when the manufacturer has not been associated.
                return this._manufacturer;
            }
        }

        /// <summary>
        /// Gets the manufacturers unique identifier.
        /// </summary>
        /// <value>The manufacturers id.</value>
        [IncludeInOutput(null, "id", false)]
        public Guid ManufacturersId
        {
            get
            {
                return _manufacturersId;
            }
            protected set
            {
                // This does not go through Set, so no change is tracked and _manufacturer is not
                // cleared or reloaded.
                _manufacturersId = value;
            }
        }

        /// <summary>
        /// Gets the Manufacturer.
        /// </summary>
        /// <value>The manufacturer.</value>
        [IncludeInOutput(null, "name", true)]
        public virtual Manufacturer Manufacturer
        {
            get
            {
                return _manufacturer;
            }
            internal set
            {
                // Assigning this does not update ManufacturersId. Callers must keep the two
                // consistent.
                _manufacturer = value;
            }
        }
        #endregion
    }
}
