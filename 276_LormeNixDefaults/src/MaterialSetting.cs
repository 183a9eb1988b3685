using System;

using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System.Runtime.Serialization;
using LormeNix.Utilities;

namespace LormeNix.Defaults
{
    /// <summary>
    /// Info about Material setting at member level
    /// </summary>
    [Serializable]
    public class MaterialSetting : ICloneable, ISerializable
    {
        /// <summary>
        /// The material object is not serialized. Only materialID is persisted, and the Material
        /// getter looks the object up again from that ID.
        /// </summary>
        [NonSerialized]
        private IMaterial material;

        private Guid materialID;

        private bool fix;

        /// <summary>
        /// Like the material, only the ID of the consider list is persisted.
        /// </summary>
        [NonSerialized]
        private IConsiderList _considerList;

        private Guid _considerListID;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public MaterialSetting()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes the object.
        /// </summary>
        public virtual void Initialize()
        {
            material = null;
            Fix = false;
            ConsiderList = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MaterialSetting"/> class.
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        public MaterialSetting(SerializationInfo info, StreamingContext context)
        {
            Initialize();
            // Initialize runs first so that fields absent from the stream keep their reset values.
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Material
        /// </summary>
        public IMaterial Material
        {
            get
            {
                if (material == null)
                {
                    // The lookup uses the consider list field directly, not the property, so
                    // reading Material does not start a consider-list lookup. If the lookup
                    // returns null, it is retried on every read.
                    material = MaterialDeserializeUtils.GetSerializedMaterial(material, materialID, _considerList, null, null);
                }

                return material;
            }

            set
            {
                material = value;
                // The cast to object forces a reference null test, in case the interface's
                // implementation defines its own equality. A null material stores Guid.Empty as
                // its ID.
                if ((object)material != null)
                {
                    materialID = material.Id;
                }
                else
                {
                    materialID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// MaterialID
        /// </summary>
        public Guid MaterialID
        {
            get { return materialID; }
        }

        /// <summary>
        /// Fix
        /// </summary>
        public bool Fix
        {
            get => fix;
            set => fix = value;
        }

        /// <summary>
        /// Consider List
        /// </summary>
        public IConsiderList ConsiderList
        {
            get
            {
                if (_considerList == null)
                {
                    // The lookup is made under the LumberSettings category, using the persisted
                    // ID.
                    _considerList = MaterialDeserializeUtils.GetSerializedConsiderList(
                        _considerList,
                        _considerListID, ApplicationCategoryEnum.LumberSettings);
                }

                return _considerList;
            }

            set
            {
                _considerList = value;
                // The ID is kept in step with the object, so what gets serialized always matches
                // the last list assigned.
                if ((object)_considerList != null)
                {
                    _considerListID = _considerList.Id;
                }
                else
                {
                    _considerListID = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Consider List
        /// </summary>
        public Guid ConsiderListID
        {
            get { return _considerListID; }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// This makes a shallow copy.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // The clone shares the material and consider list objects with the original.
            return MemberwiseClone();
        }

        /// <summary>
        /// Copy the object
        /// </summary>
        /// <param name="from">This objects values are copied to this.</param>
        public virtual void Copy(MaterialSetting from)
        {
            // Copying from null, or from the instance itself, does nothing.
            if (from == null || object.ReferenceEquals(this, from))
            {
                return;
            }

            // The setters are used rather than the fields, so the IDs follow the copied objects.
            // Reading from.Material may trigger a lookup on the source.
            Material = from.Material;
            Fix = from.Fix;
            ConsiderList = from.ConsiderList;
        }

        #region ISerializable Members
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion
    }
}
