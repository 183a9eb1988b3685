using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
    /// <summary>
    /// Summary description for MaterialManufacturer.
    /// </summary>
    [Serializable]
    public class MaterialManufacturer : IMaterialManufacturer, IPersist, ISerializable, IObjectReference
    {
        /// <summary>
        /// Gets a new random id unless a constructor or the ID setter sets one.
        /// </summary>
        private Guid id = Guid.NewGuid();
        private bool isPerm;
        private string name;
        private const byte _version = 0;

        /// <summary>
        /// indicates whether the Manufacturer has been read from it's permanent state in the persistence store
        /// </summary>
        internal bool IsFresh
        {
            get { return isPerm; }
        }

        private MaterialManufacturer()
        {
            isPerm = false; // This class doesn't have a public constructor to ensure that users of this class don't create this object
        }

        #region IMaterialManufacturer

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Setting the id checks the licence again, so IsLicensed always follows the current id.
        /// </summary>
        public Guid ID
        {
            get { return id; }
            set
            {
                id = value;
                SetDefaultLicensing();
            }
        }

        /// <summary>
        /// The licence state is not serialized. The reading constructor only calls SerializeHelper,
        /// so IsLicensed stays false until ID is set.
        /// </summary>
        [NonSerialized]
        private bool _isLic;

        public bool IsLicensed
        {
            get { return _isLic; }
            set { _isLic = value; }
        }

        #endregion

        /// <summary>
        /// Unlike Equals, this also compares names. Throws if manufacturer is null.
        /// </summary>
        public bool IsSame(MaterialManufacturer manufacturer)
        {
            return id == manufacturer.id && name == manufacturer.name;
        } //IsSame()

        public override string ToString()
        {
            return Name;
        } //ToString()

        /// <summary>
        /// Equality and the hash use only the ID, so two objects with different names count as the
        /// same key.
        /// </summary>
        public override bool Equals(object obj)
        {
            MaterialManufacturer matManufacturer = obj as MaterialManufacturer;
            //Although normally equality of one type cannot be used to compare with another
            //here it is OK because, really the Manufacturers are synonymous
            if (matManufacturer == null)
                return false;
            else return ( matManufacturer.ID == ID );
        } //Equals()

        public override int GetHashCode()
        {
            return ID.GetHashCode();
        }

        public MaterialManufacturer(Guid id, string name, DateTime addedTime, DateTime lastUpdatedTime, string site, string isoCurrencySymbol)
        {
            this.id = id;
            this.name = name;

            SetDefaultLicensing();
        }

        public MaterialManufacturer(MaterialManufacturer manufacturer)
        {
            id = manufacturer.id;
            name = manufacturer.name;

            SetDefaultLicensing();
        }

        private void SetDefaultLicensing()
        {
            IsLicensed = Security.SecurityChecker.IsManufacturerLicensedForInclusion(this.ID);
        }

        private MaterialManufacturer(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #region IPersist Members

        /// <summary>
        /// constructor from a primitive type buffer
        /// </summary>
        /// <param name="reader"></param>
        public MaterialManufacturer(PrimitiveTypeReader reader)
        {
            // The first byte is the format version. Any value but 0 is refused, so old readers
            // cannot read newer data.
            byte thisVersion = reader.ReadByte();
            if (thisVersion != _version)
                throw new Exception("The material manufacturer buffer is newer than the installed application. Please upgrade your system to the latest version.");

            // Field order must match Write: version, id, then name.
            id = reader.ReadGuid();
            name = reader.ReadString();

            SetDefaultLicensing();
        }

        /// <summary>
        /// The handle is serialized to a byte array.
        /// </summary>
        public void Write(PrimitiveTypeWriter writer)
        {
            // Write the fields in the same order the reading constructor reads them.
            writer.Write(_version);
            writer.Write(id);
            writer.Write(name);
        }


        #endregion

        #region IObjectReference Members

        /// <summary>
        /// After deserialization, swaps in the instance already held in DataMap so that each id has
        /// one shared object; if none is held, this copy is kept.
        /// </summary>
        object IObjectReference.GetRealObject(StreamingContext context)
        {
            MaterialManufacturer fromMap = DataMap.Manufacturers[ID];
            if (fromMap != null)
                return fromMap;
            else
                return this;
        }
        #endregion
    }
}
