#region Using Directives

using System.Linq;
using System;
using System.Runtime.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Utilities;
using LormeNix.Foundation.Utilities.Serialization;

#endregion

namespace LormeNix.Defaults
{
    /// <summary>
    /// This class is responsible to hold lateral restraint data for truss designing.
    /// </summary>
    [Serializable]
    public class LateralRestraint : ICloneable, ISerializable
    {
        /// <summary>
        /// Not serialized; only the id below is stored, and the getter rebuilds this reference from
        /// it after loading.
        /// </summary>
        [NonSerialized]
        private IMaterial _sheathing;
        private Guid _sheathingMatID;

        /// <summary>
        /// Not serialized; only _considerListID is stored, and the InventoryID getter rebuilds this
        /// reference after loading.
        /// </summary>
        [NonSerialized]
        private IConsiderList _inventoryID;
        private Guid _considerListID;

        private float _purlinSpacing;
        private bool _insetPurlins;

        /// <summary>
        /// Gets or sets the lateral restraint sheathing material.
        /// </summary>
        public IMaterial Sheathing
        {
            get
            {
                // After deserialization this field is null while _sheathingMatID may still hold
                // the saved id, so the material is fetched on first access. The reload passes
                // _inventoryID directly rather than the InventoryID property, so it can be null
                // here if InventoryID has not been read yet.
                if (_sheathing == null)
                {
                    _sheathing = MaterialDeserializeUtils.GetSerializedMaterial(_sheathing, _sheathingMatID, _inventoryID);
                }

                return _sheathing;
            }

            set
            {
                _sheathing = value;
                if (_sheathing != null)
                {
                    // The id is kept in step with the reference so a save always records the
                    // current material.
                    _sheathingMatID = _sheathing.Id;
                }
                else
                {
                    // Clearing the material also clears the id, so a later getter call does not
                    // bring back the old material.
                    _sheathingMatID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the lateral restraint sheathing material Id
        /// </summary>
        public Guid SheathingMatID
        {
            get
            {
                return _sheathingMatID;
            }
        }

        /// <summary>
        /// Gets or sets the lateral restraint sheathing consider list.
        /// </summary>
        public IConsiderList InventoryID
        {
            get
            {
                if (_inventoryID == null)
                {
                    // The reload asks for the FasteningAngles application category.
                    _inventoryID = MaterialDeserializeUtils.GetSerializedConsiderList(_inventoryID, _considerListID, ApplicationCategoryEnum.FasteningAngles);
                }

                return _inventoryID;
            }

            set
            {
                _inventoryID = value;
                if (_inventoryID != null)
                {
                    _considerListID = _inventoryID.Id;
                }
                else
                {
                    _considerListID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Gets the lateral restraint inventory consider list Id.
        /// </summary>
        public Guid ConsiderListID
        {
            get
            {
                return _considerListID;
            }
        }

        /// <summary>
        /// Gets or sets the purlin spacing.
        /// </summary>
        public float PurlinSpacing
        {
            get
            {
                return _purlinSpacing;
            }

            set
            {
                _purlinSpacing = value;
            }
        }
        /// <summary>
        /// Gets or sets inset purlins.
        /// </summary>
        /// <value>The purlins.</value>
        public bool InsetPurlins
        {
            get
            {
                return _insetPurlins;
            }
            set
            {
                _insetPurlins = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LateralRestraint()
        {
            Initialize();
        }

        /// <summary>
        /// Resets data in the LateralRestraint object to it's default value.
        /// </summary>
        public virtual void Initialize()
        {
          //resets the data to default value
            this.Sheathing = null;
            // Setting through the properties also resets both stored ids to Guid.Empty.
            this.InventoryID = null;
            this.PurlinSpacing = 0f;
            this.InsetPurlins = false;
        }

        /// <summary>
        /// Constructor - Overload to de-serialize.
        /// </summary>
        /// <param name="info">Serialization of the object.</param>
        /// <param name="context">Context for deserialization.</param>
        public LateralRestraint(SerializationInfo info, StreamingContext context)
        {
            Initialize();
            // Initialize runs first so any field the stream does not supply keeps its default
            // value.
            SerializationHelper.SetFields(this, info, context);
        }        

        /// <summary>
        /// Clone()
        /// </summary>
        /// <returns>An ICloneable.</returns>
        public virtual object Clone()
        {
            // Shallow copy: the clone shares the same IMaterial and IConsiderList instances as the
            // source.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Copies this LateralRestraint.
        /// </summary>
        /// <param name="from">The lateral restraint object to copy from.</param>
        public virtual void Copy(LateralRestraint from)
        {
            if (from == null || this == from)
                return;

            // Reading through the source getters forces any pending reload there, so the source's
            // resolved material and consider list are what get copied.
            this.Sheathing = from.Sheathing;
            this.InventoryID = from.InventoryID;
            this.PurlinSpacing = from.PurlinSpacing;
            this.InsetPurlins = from.InsetPurlins;

        }

        /// <summary>
        /// Used by the serializer to serialize fields.
        /// </summary>
        /// <param name="info">Properties information.</param>
        /// <param name="context">Serialization context.</param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only serializable fields are written, so the material and consider list go out as
            // ids only.
            SerializationHelper.GetFieldData(this, info, context);
        }
    }
}
