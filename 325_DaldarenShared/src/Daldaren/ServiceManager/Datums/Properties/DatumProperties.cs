/*
 * Holds a datum's persisted properties: a name, a level position, an identifier, an optional
 * reference type and reference id, and an elevation split into a relative part and an offset.
 * Value is derived as relative plus offset. Writing Value moves only the offset, so the relative
 * part can be replaced later without losing the user's adjustment. Serialization in both
 * directions goes through SerializeHelper.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.ServiceManager.Datums.Properties
{
    [Serializable]
    public class DatumProperties : PropertiesBase, IPersist
    {
        private string _name;
        /// <summary>
        /// Relative part of the datum value; it can only be written through RelativeValue and read
        /// through Value.
        /// </summary>
        private float _relativeValue;
        private float _offset;
        private DatumLevelPosition _levelPosition;
        private Guid _datumID;
        private DatumValueType? _referenceType;
        private Guid? _referenceID;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Example: relative 10, Value set to 12 gives an offset of 2; then setting RelativeValue
        /// to 15 makes Value read 17.
        /// </summary>
        public float Value
        {
            get { return _relativeValue + _offset; }
            set { _offset = value - _relativeValue; }
        }

        public float Offset
        {
            get { return _offset; }
            set { _offset = value; }
        }

        public float RelativeValue
        {
            set { _relativeValue = value; }
        }

        public DatumLevelPosition LevelPosition
        {
            get { return _levelPosition; }
            set { _levelPosition = value; }
        }

        public Guid DatumID
        {
            get { return _datumID; }
            set { _datumID = value; }
        }

        public Guid? ReferenceID
        {
            get { return _referenceID; }
            set { _referenceID = value; }
        }

        public DatumValueType? ReferenceType
        {
            get { return _referenceType; }
            set { _referenceType = value; }
        }

        /// <summary>
        /// Each default-constructed datum gets a new random DatumID from InitializeDefaultValues.
        /// </summary>
        public DatumProperties()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// Copies every field, including DatumID, so the copy has the same identity as the source
        /// rather than a new one.
        /// </summary>
        public DatumProperties(DatumProperties src)
        {
            _name = src._name;
            _offset = src._offset;
            _relativeValue = src._relativeValue;
            _levelPosition = src._levelPosition;
            _datumID = src._datumID;
            _referenceID = src._referenceID;
            _referenceType = src._referenceType;
        }

        public override void InitializeDefaultValues()
        {
            _name = string.Empty;
            _relativeValue = 0;
            _offset = 0;
            _levelPosition = DatumLevelPosition.BottomOfLevel;
            _datumID = Guid.NewGuid();
            _referenceID = null;
            _referenceType = null;
        }


        #region serialize methods

        /// <summary>
        /// Deserialization constructor: fields are filled by SerializeHelper.DataIn instead of
        /// InitializeDefaultValues.
        /// </summary>
        private DatumProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion
    }
}
