/*
 * Holds one material source's identity, status, consumption method, version and dates, and moves
 * it by three routes: direct construction, .NET ISerializable serialization through
 * SerializeHelper, and a versioned binary format written by Write and read back by the
 * PrimitiveTypeReader constructor. Equality and hashing use ID alone, while IsSame compares most
 * of the descriptive fields. One LormeNix source instance is created on first use and cached in a
 * static field.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Materials.DAL;
using Daldaren.Materials.External;


namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for DataSource.
	/// </summary>
	[Serializable]
	public class MaterialSource : IMaterialSource, IPersist, ISerializable
	{
		/// <summary>
		/// Built on first access and reused after that, so its import and creation dates record the
		/// time of that first access; new Version() gives version 0.0.
		/// </summary>
		public static MaterialSource LormeNixSource
        {
			get
			{    
				if (_sourceLormeNix == null)
				{
					_sourceLormeNix = new MaterialSource(LormeNixID, "LormeNix", "www.source.example", MaterialSourceStatus.Active, DateTime.Now, ConsumptionMethod .Exporter, new Version(), "", DateTime .Now);
				}
				return _sourceLormeNix;
			}
		} //LormeNixSource

		/// <summary>
		/// Static readonly initializers run before any static member is used, so this Guid is
		/// already set when the getter first reads it.
		/// </summary>
		private static readonly Guid LormeNixID = new Guid("1D308438-7941-4beb-8A88-4D292CF5FC2C");
		private static MaterialSource _sourceLormeNix;
			
		private string _name;
		private Guid _id = Guid.NewGuid();
		private string _site = string.Empty;
		/// <summary>
		/// These defaults hold for every constructor that does not assign the field, the copy
		/// constructor included.
		/// </summary>
		private MaterialSourceStatus _status = MaterialSourceStatus.Unlicensed;
		private ConsumptionMethod _consumptionMethod = ConsumptionMethod.Exporter;
		private int _actionType;
        private DateTime _importDate = DateTime.Now;
        private string _versionToken = string.Empty;
        private Version _version = new Version(0,0,0,0);
        private bool _isCurrent;
		[NonSerialized]
        private bool isPerm;
        private DateTime _creationDate = DateTime.Now;
        private const byte _versionPersist = 0;

        private MaterialSource()
        {
            isPerm = false;  // This class doesn't have a public constructor to ensure that users of this class don't create this object
        }

        /// <summary>
        /// Copies every field except _status and _isCurrent, so the copy has status Unlicensed and
        /// IsCurrent false, and sets isPerm to true, which IsFresh reports.
        /// </summary>
        internal MaterialSource(MaterialSource data)
        {
            _id = data.ID;
            _name = data.Name;
            _site = data.Site;
            _consumptionMethod = data.ConsumptionMethod;
            _actionType = data.ActionType;
            _importDate = data.ImportDate;
            _versionToken = data.VersionToken;
            _version = data.SourceVersion;
            _creationDate = data.CreationDate;
            isPerm = true;
        }

        /// <summary>
        /// No argument is checked, and _actionType and _isCurrent keep their defaults of 0 and
        /// false.
        /// </summary>
        public MaterialSource(Guid id, string name, string site, MaterialSourceStatus status, DateTime importDate, ConsumptionMethod consumptionMethod, Version version, string versionToken, DateTime creationDate)
		{
			_id = id;
			_name = name;
			_site = site;
			_status = status;
            _importDate = importDate;
			_consumptionMethod = consumptionMethod;
            _version = version;
            _versionToken = versionToken;
            _creationDate = creationDate;
		}

        #region IMaterialSource Members

        public Guid ID
		{
			get { return _id; } 
			set { _id = value; }
		}

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		} //Name

		public string Site
		{
			get { return _site; }
			set { _site = value; }
		} //Site
		
		public MaterialSourceStatus Status
		{
			get { return _status; }
			set { _status = value; }
		} //Status

		public ConsumptionMethod ConsumptionMethod
		{
			get { return _consumptionMethod; }
			set { _consumptionMethod = value; }
		} //ConsumptionMethod

		public int ActionType
		{
			get { return _actionType; }
			set { _actionType = value; }
		} //ActionType

        public DateTime ImportDate
        {
            get { return _importDate; }
            set { _importDate = value; }
        } //ImportDate

        public string VersionToken
        {
            get { return _versionToken; }
            set { _versionToken = value; }
        } //VersionToken

        public Version SourceVersion
        {
            get { return _version; }
            set { _version = value; }
        } //Version

        public bool IsCurrent
        {
            get { return _isCurrent; }
            set { _isCurrent = value; }
        } //IsCurrent

        public DateTime CreationDate
        {
            get { return _creationDate; }
            set { _creationDate = value; }
        } //CreationDate


        private bool IsFresh
        {
            get { return isPerm; }
        } //IsFresh

        #endregion

		public override string ToString()
		{
			return Name;
		} //ToString()

        public bool IsSame(MaterialSource source)
        {
            return this._id == source._id
                && this._name == source._name
                && this._site == source._site
                && this._consumptionMethod == source._consumptionMethod
                && this._actionType == source._actionType
                && this._importDate == source._importDate
                && this._versionToken == source._versionToken
                && this._version.ToString() == source._version.ToString();
        } //IsSame()

		public override bool Equals(object obj)
		{
            // The reference check lets an instance match itself without a cast; otherwise two
            // sources are equal whenever their IDs match, whatever their other fields hold.
            if (obj == this)
                return true;
			MaterialSource matSource = obj as MaterialSource;
			if (matSource == null)
				return false;
			else 	
                return ( matSource.ID == this.ID);
		} //Equals()

        /// <summary>
        /// Hashing by ID keeps equal sources in the same bucket; changing ID while the object is in
        /// a hashed collection would leave it under the old hash.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ID.GetHashCode();
        } 

        private MaterialSource(SerializationInfo info, StreamingContext context)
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
        public MaterialSource(PrimitiveTypeReader reader)
        {
            // Only format version 0 is accepted; any other byte, older or newer, throws before
            // anything else is read.
            byte thisVersion = reader.ReadByte();
            if (thisVersion != _versionPersist)
                throw new Exception("The data source buffer is newer than the installed application. Please upgrade your system to the latest version.");

            // Fields are read in exactly the order Write emits them; changing the order on one
            // side without the other garbles every later field.
            _id = reader.ReadGuid();
            this._name = reader.ReadString();
            this._site = reader.ReadString();
            // Status and consumption method travel as one byte each, so their enum values must lie
            // between 0 and 255.
            this._status = (MaterialSourceStatus)reader.ReadByte();
            this._importDate = reader.ReadDateTime();
            this._consumptionMethod = (ConsumptionMethod)reader.ReadByte();
            // The version is stored as text and parsed back: the default 0.0 round-trips, and a
            // string with fewer than two parts would throw.
            this._version = new Version(reader.ReadString());
            this._versionToken = reader.ReadString();
            // ActionType and IsCurrent are not part of this format, so after reading they stay 0
            // and false.
            this._creationDate = reader.ReadDateTime();
        }

        /// <summary>
        /// The handle is serialized to a byte array.
        /// </summary>
        public void Write(PrimitiveTypeWriter writer)
        {
            // The format version byte goes first so the reader can reject a buffer written in
            // another format.
            writer.Write(_versionPersist);
            writer.Write(this._id);
            writer.Write(this._name);
            writer.Write(this._site);
            writer.Write((byte)this._status);
            writer.Write(this._importDate);
            writer.Write((byte)this._consumptionMethod);
            writer.Write(this._version.ToString());
            writer.Write(this._versionToken);
            writer.Write(this._creationDate);
        }

        #endregion
    }
}
