using System;
using System.Runtime.Serialization;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Defaults
{
    /// <summary>
    /// Provides an object to hold the information for the member level LumberSettings
    /// </summary>
    [Serializable]
    public class MemberLumberSettingSerializedFields : ICloneable, ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// Defaults to Present, so an instance rebuilt from data that lacks this field still has a
        /// defined orientation.
        /// </summary>
        private OrientationOptionsEnum _orientation = OrientationOptionsEnum.Present;

        private EntityTypeMember _entityTypeMember;

        /// <summary>
        /// Guid.Empty stands for "no consider list" until the constructor or setter assigns one.
        /// </summary>
        private Guid _considerListID = Guid.Empty;

        private Guid _defaultMaterialID = Guid.Empty;

        private FixityToken _fixityToken;

        //Useful for keeping track of the SerializationInfo between ISerializable.GetObjectData() and
        //IDeserializationCallback.OnDeserialization() calls so that enum descrialization can be deferred
        //in the latter call (i.e., after an enum's token has been reconstituted).
        [NonSerialized]
        private SerializationInfo _serializationInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberLumberSettingSerializedFields"/> class.
        /// </summary>
        /// <param name="EntityTypeMember"> EntityTypeMember given for this level</param>
        /// <param name="Orientation">Orientation of the consider list </param>
        /// <param name="ConsiderListID">the ID of the consider list</param>
        /// <param name="DefaultMaterialID">The ID of the default material</param>
        /// <param name="Fixity">Fixity</param>
        public MemberLumberSettingSerializedFields(EntityTypeMember EntityTypeMember, OrientationOptionsEnum Orientation, Guid ConsiderListID, Guid DefaultMaterialID, IFixity Fixity)
        {
            _entityTypeMember = EntityTypeMember;
            this._orientation = Orientation;
            this._considerListID = ConsiderListID;
            this._defaultMaterialID = DefaultMaterialID;
            // The fixity is held as a token rather than as the IFixity passed in, so later changes
            // to the caller's object do not reach this setting.
            this._fixityToken = FixityToken.NewInstance(Fixity);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberLumberSettingSerializedFields"/> class.
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">Streaming Context</param>
        public MemberLumberSettingSerializedFields(SerializationInfo info, StreamingContext context)
        {
            // Only the plain fields are restored here. The fixity token is settled later in
            // OnDeserialization, so the SerializationInfo is kept until then.
            SerializationHelper.SetFields(this, info, context);

            this._serializationInfo = info;
        }

        /// <summary>
        /// Gets the application category for this level
        /// </summary>
        public IApplicationCategory ApplicationCategory => LevelMaterialSetting.GetApplicationCategory(_entityTypeMember);

        /// <summary>
        /// Gets or sets EntityTypeMember given for this level
        /// </summary>
        public EntityTypeMember EntityTypeMember
        {
            get => _entityTypeMember;
            set => _entityTypeMember = value;
        }

        /// <summary>
        /// Gets or sets the Orientation of the consider list
        /// </summary>
        public OrientationOptionsEnum Orientation
        {
            get => _orientation;
            set => _orientation = value;
        }

        /// <summary>
        /// Gets or sets the ID of the consider list
        /// </summary>
        public Guid ConsiderListID
        {
            get => _considerListID;
            set => this._considerListID = value;
        }

        /// <summary>
        /// Gets or sets the ID of the default material
        /// </summary>
        public Guid DefaultMaterialID
        {
            get => _defaultMaterialID;
            set => _defaultMaterialID = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the level's lumber settings is fixed or not
        /// </summary>
        public IFixity Fixity
        {
            get
            {
                // A null token, such as one from data that stored no fixity, reads as a fresh
                // default fixity instead of throwing.
                if (_fixityToken == null)
                {
                    return FixityToken.NewInstance().Fixity;
                }

                return _fixityToken.Fixity;
            }

            set => _fixityToken = FixityToken.NewInstance(value);
        }

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            // MemberwiseClone shares the token and the held SerializationInfo with the original.
            MemberLumberSettingSerializedFields clone = (MemberLumberSettingSerializedFields)MemberwiseClone();
            if (_fixityToken != null)
            {
                // Won't get a deep copy using the MemberwiseClone method.
                clone.Fixity = _fixityToken.Fixity;
            }

            return clone;
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// ISerializable Get Object Data
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        public void GetObjectData(SerializationInfo info,
        StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion

        #region IDeserializationCallback Members

        /// <summary>
        /// IDeserializationCallback Member
        /// </summary>
        /// <param name="sender">Object sender</param>
        public void OnDeserialization(object sender)
        {
            // Note that, though we could choose to always resolve tokens during deserialization so far as the PersistenceManager is concerned,
            // we'd prefer that the persistence layer defer this until a RestoreDependency() is processed.  (This is done because there's
            // nothing particularly special about loading an object, and other layers might not implement the callback.  But the restoration
            // of a dependency object is more meaningful.  Also, the object state hasn't fully been deserialized yet, so it's good practice to
            // defer querying the MaterialService until the very end of the process.)
            if (_serializationInfo != null && SerializationHelper.ContainsName(_serializationInfo, "_fixity"))
            {
                _fixityToken = FixityToken.NewInstance((Fixity)_serializationInfo.GetValue("_fixity", typeof(Fixity)));
            }
            else
            {
                _fixityToken = FixityToken.Intern(_fixityToken);
            }

            // The SerializationInfo is released so a second call takes the Intern branch and the
            // info is not kept alive.
            _serializationInfo = null;
        }

        #endregion
    }
}
