/*
 * Holds the material settings for a truss member: an entity type, a default material, a fixity, a
 * consider list and an on-flat flag. The material and consider list are kept both as object
 * references and as Guid ids. The object fields are marked NonSerialized and the ids are not, and
 * each property getter resolves its object from the stored id through MaterialDeserializeUtils the
 * first time it is read while null. Setters keep each id in step with its object. Serialization
 * goes through SerializationHelper in both directions.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry.Utilities;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.Utilities;


namespace LormeNix.Truss
{
    [Serializable]
    public  class StructureTrussMemberMaterial : ITrussMemberMaterial, ICloneable, ISerializable
    {
        #region Members
        /// <summary>
        /// Null after construction or deserialization until ConsiderList is first read, which then
        /// reloads it from considerListID.
        /// </summary>
        [NonSerialized]
        private IConsiderList considerList;
        /// <summary>
        /// Mirrors considerList.Id, and is Guid.Empty when no consider list is set.
        /// </summary>
        private Guid considerListID;
        private LormeNix.EntityTypes.EntityTypeMember defaultEntityTypeMember;
        [NonSerialized]
        private IMaterial defaultMaterial;
        private Guid defaultMaterialID;
        private bool isOnFlat;
        private Fixity materialFixity;
        #endregion
        #region Constructors

        /// <summary>
        /// construct an empty StructureTrussMemberMaterial
        /// </summary>
        public StructureTrussMemberMaterial()
        {
            Initialize();
        }

        public
        LormeNix.EntityTypes.EntityTypeMember DefaultEntityTypeMember
        {
            get { return defaultEntityTypeMember; }
            set { defaultEntityTypeMember = value; }
        }
        public LormeNix.MaterialManagement.BusinessInterfaces.IMaterial DefaultMaterial
        {
            get
            {
                // While the field is null, each read asks MaterialDeserializeUtils to resolve the
                // material from defaultMaterialID. It passes the considerList field directly, so
                // the consider list used is whatever has been loaded so far, not one resolved
                // through the ConsiderList getter.
                if (defaultMaterial == null)
                    defaultMaterial = MaterialDeserializeUtils.GetSerializedMaterial(defaultMaterial, defaultMaterialID, considerList, null, null);
                return defaultMaterial;
            }
            set
            {
                // Setting null clears the id to Guid.Empty, so the next read goes through the
                // resolver again with that empty id.
                defaultMaterial = value;
                if (defaultMaterial != null)
                    defaultMaterialID = defaultMaterial.Id;
                else
                    defaultMaterialID = Guid.Empty;
            }
        }
        /// <summary>
        /// Read-only; it changes only through the DefaultMaterial setter or deserialization.
        /// </summary>
        public System.Guid DefaultMaterialID
        {
            get { return this.defaultMaterialID; }
        }

        public  Fixity MaterialFixity
        {
            get
            {
                return materialFixity;
            }
            set
            {
                materialFixity = value;
            }
        }


        public IConsiderList ConsiderList
        {
            get
            {
                // Resolves lazily like DefaultMaterial, from considerListID, within the Truss
                // application category.
                if (considerList == null)
                    considerList = MaterialDeserializeUtils.GetSerializedConsiderList(considerList, considerListID, LormeNix.MaterialManagement.BusinessInterfaces.ApplicationCategoryEnum.Truss);
                return considerList;
            }
            set
            {
                considerList = value;
                if (considerList != null)
                    considerListID = considerList.Id;
                else
                    considerListID = Guid.Empty;
            }
        }

        public Guid ConsiderListID
        {
            get { return this.considerListID; }
        }
        public bool IsOnFlat
        {
            get { return isOnFlat; }
            set { isOnFlat = value; }
        }

        /// <summary>
        /// Sets every field to its default. Both the empty constructor and the serialization
        /// constructor run it before any other work.
        /// </summary>
        private void Initialize()
        {
            defaultEntityTypeMember = EntityTypeMember.None;
            defaultMaterial = null;
            defaultMaterialID = Guid.Empty;
            materialFixity = null;
            considerList = null;
            considerListID = Guid.Empty;
            isOnFlat = false;
        }


        /// <summary>
        /// construct a TrussMemberMaterial from a ITrussMemberMaterial
        /// </summary>
        /// <param name="material">the material to construct from</param>
        public StructureTrussMemberMaterial(ITrussMemberMaterial material)
        {
            // Assigns through the properties so the ids follow the objects. Reading the source's
            // DefaultMaterial and ConsiderList may make the source load them. The Fixity reference
            // is shared with the source, not copied.
            defaultEntityTypeMember = material.DefaultEntityTypeMember;
            this.DefaultMaterial = material.DefaultMaterial;
            this.materialFixity = material.MaterialFixity;
            this.ConsiderList = material.ConsiderList;
            this.IsOnFlat = material.IsOnFlat;
            
        }

        /// <summary>
        /// construct a StructureTrussMemberMaterial
        /// </summary>
        public StructureTrussMemberMaterial(EntityTypeMember _defaultEntityTypeMember, IMaterial _DefaultMaterial, Fixity _materialFixity, IConsiderList _considerList, Boolean _isOnFlat)
        {
            // As in the copying constructor, material and consider list go through their setters
            // so their ids are filled. The fixity reference is stored as given.
            defaultEntityTypeMember = _defaultEntityTypeMember;
            this.DefaultMaterial = _DefaultMaterial;
            this.materialFixity = _materialFixity;
            this.ConsiderList = _considerList;
            this.isOnFlat = _isOnFlat;
      
        }
        /// <summary>
        /// Constructor for serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public StructureTrussMemberMaterial(SerializationInfo info, StreamingContext context)
        {
            // Defaults are set first, before SetFields fills the fields from info.
            Initialize();
            SerializationHelper.SetFields(this, info, context);
        }

        #endregion

        #region Operations


        /// <summary>
        /// does a copy
        /// </summary>
        /// <param name="from">the material to copy from</param>
        public void Copy(StructureTrussMemberMaterial from)
        {
            // A null source or the same instance leaves this object unchanged. The self check also
            // keeps the fixity from being copied into itself.
            if (from == null)
                return;
            if (this == from) return;
            defaultEntityTypeMember = from.DefaultEntityTypeMember;
            this.DefaultMaterial = from.DefaultMaterial;
            this.ConsiderList = from.ConsiderList;
            this.isOnFlat = from.IsOnFlat;
            // Unlike the constructors, the fixity values are copied into this object's own Fixity
            // rather than sharing the source's reference. When this object has none, it starts
            // from Fixity.Empty.
            if (materialFixity == null)
            {
                materialFixity = Fixity.Empty;
            }
            materialFixity.Copy(from.MaterialFixity);
        }

        /// <summary>
        /// does a clone
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // MemberwiseClone is shallow. The clone shares the same material, consider list and
            // fixity objects with this instance, while the ids and the flag are copied as values.
            return (StructureTrussMemberMaterial)this.MemberwiseClone();
        }

        /// <summary>
        /// equality
        /// </summary>
        /// <param name="trussMemberMaterial">the material to compare to</param>
        /// <returns>equal or not</returns>
        public bool AreSame(StructureTrussMemberMaterial trussMemberMaterial)
        {
            // Same reference means equal without further checks.
            if (this == trussMemberMaterial)
                return true;
            if (trussMemberMaterial == null)
                return false;
            if (this.DefaultEntityTypeMember != trussMemberMaterial.DefaultEntityTypeMember)
                return false;
            // Consider lists are compared by reference, and only when both are non-null. If one
            // side is null and the other is set, this check does not fail. Reading the properties
            // can trigger lazy loading on both sides.
            if ((this.ConsiderList != null) && (trussMemberMaterial.ConsiderList != null) && (this.ConsiderList != trussMemberMaterial.ConsiderList))
                return false;
            // Compared by reference after both sides are resolved through the getter.
            if (this.DefaultMaterial != trussMemberMaterial.DefaultMaterial)
                return false;
            if (this.IsOnFlat != trussMemberMaterial.IsOnFlat)
                return false;

            // compare the material fixities
            Fixity fixity1 = MaterialFixity;
            Fixity fixity2 = trussMemberMaterial.MaterialFixity;
            // Same reference, including both null, counts as equal. The fixity is the last thing
            // checked, so reaching this point means all earlier fields matched.
            if (fixity1 == fixity2)
            { //both null?
                return true;
            }
            if ((fixity1 == null) || (fixity2 == null))
                return false;
            if (fixity1.FixityEnumValue != fixity2.FixityEnumValue)
                  return false;
            if (fixity1.FixityEnumValue != fixity2.FixityEnumValue)
                return false;
            // Depth and thickness limits use Tolerance.IsNearEqual, so values that differ only by
            // a tiny amount still count as equal.
            if (!Tolerance.IsNearEqual(fixity1.MinDepth, fixity2.MinDepth)) 
                return false;
            if (!Tolerance.IsNearEqual(fixity1.MaxDepth, fixity2.MaxDepth))
                return false;
            if (!Tolerance.IsNearEqual(fixity1.MinThickness, fixity2.MinThickness))
                return false;
            if (!Tolerance.IsNearEqual(fixity1.MaxThickness, fixity2.MaxThickness))
                return false;
            return true;  // members same
        }
        #endregion
        #region ISerializable members
        /// <summary>
        /// implementation of ISerializable
        /// </summary>
        /// <param name="info">Serialization Info</param>
        /// <param name="context">Streaming Context</param>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes the fields through SerializationHelper. The serialization constructor reads
            // them back with SetFields.
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion

    }
}
