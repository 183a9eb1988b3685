using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.DataTransferLib.Properties;
using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ProductInfo;

namespace LormeNix.Common.DataTransferLib
{
	/// <summary>
	/// Holds one organization, its users and system-wide data as a single unit that is written to
	/// and read from XML, optionally encrypted with a password.
	/// </summary>
	[PersistentlySerializable]
	public sealed class ReplicaData : PersistedData
	{
		private int _replicaSchemaVersion;
		private bool _scrubData;
		private SchemaVersion _dbSchemaVersion = SchemaVersion.Empty;
		private OrgContainer _org;
		private List<UserContainer> _users;
		private SysContainer _sys;
		private DatasetType _dataset;

		private static readonly int _defaultSchemaVersion = 5;
		private const int MinSchemaVersion = 5;
		private const string SchemaVersionKey = "SchemaVersion";
		private const string EncryptionSaltKey = "EncSalt";
		private const string EncryptionHashKey = "EncHash";
		private static readonly Dictionary<int, XmlSerializer> _serializerCache = new Dictionary<int, XmlSerializer>();
		private static readonly object _serializerCacheLock = new object();

		/// <summary>
		/// Initializes a new instance of the <see cref="ReplicaData"/> class.
		/// </summary>
		public ReplicaData()
		{
			// Each setter replaces null with a new empty container, so these assignments create
			// the containers that Clear below relies on being non-null.
			Org = null;
			Users = null;
			Sys = null;

			Clear();
		}

		#region Properties

		[XmlAttribute("SchemaVersion")]
		public int ReplicaSchemaVersion
		{
			get { return _replicaSchemaVersion; }
			set { _replicaSchemaVersion = value; }
		}

		[XmlAttribute]
		public bool ScrubData
		{
			get { return _scrubData; }
			set { _scrubData = value; }
		}

		[XmlIgnore]
		[IgnoreDataMember]
		public SchemaVersion DBSchemaVersion
		{
			get { return _dbSchemaVersion; }
			// Null is stored as SchemaVersion.Empty, so the property never returns null.
			set { _dbSchemaVersion = value ?? SchemaVersion.Empty; }
		}

		// used for serialization
		public string DBVersion
		{
			get { return DBSchemaVersion.ToString(); }
			// String form of DBSchemaVersion, used by XML serialization. A null string becomes
			// SchemaVersion.Empty through the DBSchemaVersion setter.
			set { DBSchemaVersion = value == null ? null : new SchemaVersion(value); }
		}

		public DatasetType Dataset
		{
			get { return _dataset; }
			set { _dataset = value; }
		}

		public OrgContainer Org
		{
			get { return _org; }
			set { _org = value ?? new OrgContainer(); }
		}

		public List<UserContainer> Users
		{
			get { return _users; }
			set { _users = value ?? new List<UserContainer>(); }
		}

		[XmlElement("System")]
		public SysContainer Sys
		{
			get { return _sys; }
			set { _sys = value ?? new SysContainer(); }
		}

		#endregion common.properties

		#region common.methods

		/// <summary>
		/// Clears the non persisted data.
		/// </summary>
		public override void ClearNonPersistedData()
		{
			base.ClearNonPersistedData();
			_org.ClearNonPersistedData();
			_sys.ClearNonPersistedData();
			foreach(var user in _users) user.ClearNonPersistedData();
		}

		#endregion common.methods

		#region Xml conversion
		
		/// <summary>
		/// Builds the serializer for ReplicaData. When data is given, its empty Org, Users or Sys
		/// elements are left out of the output. The overrides depend on which containers of data
		/// are empty, so one serializer is kept for each such combination.
		/// </summary>
		public static XmlSerializer CreateXmlSerializer(ReplicaData data = null)
		{
			var cacheKey = data == null ? -1 :
				(data.Org.IsEmpty ? 1 : 0) | (data.Users.Count == 0 ? 2 : 0) | (data.Sys.IsEmpty ? 4 : 0);
			lock (_serializerCacheLock)
			{
				XmlSerializer cached;
				if (_serializerCache.TryGetValue(cacheKey, out cached))
				{
					return cached;
				}
			}

			var overrides = new XmlAttributeOverrides();

			// tell the compiler about the supported types that the managers have defined
			var dependencyOverride = new XmlAttributes();
			foreach (var type in DependenciesBuilder.SupportedDependencyTypes)
			{
				// Dependencies is a polymorphic list, and each concrete type must be declared or
				// serialization fails.
				dependencyOverride.XmlArrayItems.Add(new XmlArrayItemAttribute(type));
			}
			overrides.Add(typeof(SchemeData), "Dependencies", dependencyOverride);
			overrides.Add(typeof(SettingsData), "Dependencies", dependencyOverride);

			// Owner and block links are left out of the XML and restored by PostDeserialize.
			var blocklessOverride = new XmlAttributes { XmlIgnore = true };
			overrides.Add(typeof(SchemeSetData), "ConfigurationBlocksId", blocklessOverride);
			overrides.Add(typeof(SettingsData), "OwnerId", blocklessOverride);
			overrides.Add(typeof(SettingsData), "OwnerType", blocklessOverride);

			// drop empty containers from the output
			if (data != null)
			{
				if (data.Org.IsEmpty)
				{
					overrides.Add(typeof(ReplicaData), "Org", blocklessOverride);
				}
				if (data.Users.Count == 0)
				{
					overrides.Add(typeof(ReplicaData), "Users", blocklessOverride);
				}
				if (data.Sys.IsEmpty)
				{
					overrides.Add(typeof(ReplicaData), "Sys", blocklessOverride);
				}
			}

			var xser = new XmlSerializer(typeof(ReplicaData), overrides);
			lock (_serializerCacheLock)
			{
				XmlSerializer cached;
				if (_serializerCache.TryGetValue(cacheKey, out cached))
				{
					return cached;
				}
				_serializerCache[cacheKey] = xser;
			}
			return xser;
		}

		// helper function, deserialized settings need block id and owner type to be set before saving to db (for equals to find match)
		private void FixSetting(SettingsData data, Guid? ownerId, SettingsOwnerType ownerType)
		{
			data.OwnerId = ownerId;
			data.OwnerType = ownerType;
		}

		// helper function, deserialized schemeset need block id to be set before saving to db (for equals to find match)
		private void FixSchemeset(SchemeSetData data, Guid blockId)
		{
			data.ConfigurationBlocksId = blockId;
		}

		/// <summary>
		/// Load any links missed during deserialization.
		/// </summary>
		public void PostDeserialize()
		{
			// fix up link between schemesets & setting id and blocks (other way is ignored in serialization)
			foreach (var block in _org.Blocks)
			{
				block.Schemesets.ForEach(item => FixSchemeset(item, block.Id));
				block.Settings.ForEach(item => FixSetting(item, block.Id, SettingsOwnerType.ConfigurationBlock));
			}

			foreach (var user in _users)
			{
				user.Settings.ForEach(
					item =>
					{
						Guid? ownerId = null;
						var ownerType = SettingsOwnerType.System;
						// A user with an empty id is treated as system-level: its settings get a
						// null owner and the System owner type. Otherwise the owner is the user
						// id, with the User owner type.
						if (user.Id != Guid.Empty)
						{
							ownerId = user.Id;
							ownerType = SettingsOwnerType.User;
						}
						FixSetting(item, ownerId, ownerType);
					});
			}

			_sys.Settings.ForEach(item => FixSetting(item, null, SettingsOwnerType.System));
		}

		/// <summary>
		/// Gets an XML document for this instance
		/// </summary>
		/// <param name="doc">Document to retrieve data from</param>
		/// <param name="decryptionPassword">The decryption password.</param>
		public static ReplicaData FromXmlDoc(XmlDocument doc, string decryptionPassword)
		{
			if (doc == null)
			{
				throw new ArgumentNullException("doc");
			}

			// GetAttribute returns an empty string when the attribute is missing, so TryParse
			// fails and version becomes 0. That is below MinSchemaVersion, so such documents are
			// rejected.
			var schemaVersion = doc.DocumentElement.GetAttribute(SchemaVersionKey);
			var version = -1;
			if (schemaVersion != null)
			{
				int.TryParse(schemaVersion, out version);
			}

			// Only versions 5 through 5 (MinSchemaVersion through _defaultSchemaVersion) are
			// accepted.
			if ((version < MinSchemaVersion) || (version > _defaultSchemaVersion))
			{
				throw new NotSupportedException("Stream data is not of a supported version");
			}

			// if file is encrypted, then decrypt it first
			// if file is not encrypted, then don't do anything
			var docElement = doc.DocumentElement;
			var encryptionSalt = docElement.GetAttribute(EncryptionSaltKey);
			var encryptionHash = docElement.GetAttribute(EncryptionHashKey);
			// A document is treated as encrypted only when both the salt and the hash are present.
			// Otherwise it is read as plain XML and the password is ignored.
			if (!String.IsNullOrEmpty(encryptionSalt) && !String.IsNullOrEmpty(encryptionHash))
			{
				var salt = Convert.FromBase64String(encryptionSalt);
				var hash = Convert.FromBase64String(encryptionHash);
				// The password is checked against the stored hash first, so a wrong password gives
				// a user-facing error instead of a failed decryption.
				if (Crypto.IsPasswordMatch(decryptionPassword, salt, hash))
				{
					// we need to decrypt document first
					using (var crypto = new Crypto(decryptionPassword, salt))
					{
						// The document element is decrypted in place, before deserialization.
						crypto.DecryptXml(docElement);
					}
				}
				else
				{
					throw new ClientInputException(Resources.EncryptionPasswordIncorrect);
				}
			}

			// convert xml document to replica data.
			var xser = CreateXmlSerializer();
			ReplicaData data;
			using (XmlReader rdr = new XmlNodeReader(doc))
			{
				data = (ReplicaData)xser.Deserialize(rdr);
			}

			// Must run after deserialization, before the data is saved, to restore owner links.
			data.PostDeserialize();
			return data;
		}

		public XmlDocument ToXmlDoc(string encryptionPassword)
		{
			var xser = CreateXmlSerializer(this);
			var xd = new XmlDocument();
			using (var xw = xd.CreateNavigator().AppendChild())
			{
				xser.Serialize(xw, this);
			}

			// add encryption info to the document element
			if (!String.IsNullOrWhiteSpace(encryptionPassword))
			{
				byte[] salt, hash;
				Crypto.HashPassword(encryptionPassword, out salt, out hash);
				var docElement = xd.DocumentElement;
				// The salt and hash are written before encryption, so they stay readable for
				// FromXmlDoc.
				docElement.SetAttribute(EncryptionSaltKey, Convert.ToBase64String(salt));
				docElement.SetAttribute(EncryptionHashKey, Convert.ToBase64String(hash));

				using (var crypto = new Crypto(encryptionPassword, salt))
				{
					crypto.EncryptXml(docElement);
				}
			}

			return xd;
		}

		#endregion Xml conversion

		/// <summary>
		/// Clears the data.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			_replicaSchemaVersion = _defaultSchemaVersion;
			_scrubData = false;
			// Goes through the property setter, which stores SchemaVersion.Empty.
			DBSchemaVersion = null;
			_dataset = DatasetType.Customer;
			// Assumes the containers are non-null, which the constructor guarantees through the
			// property setters.
			_org.Clear();
			_users.Clear();
			_sys.Clear();
		}

		/// <summary>
		/// Determines if imported data is compatable with current user's DB
		/// </summary>
		/// <returns>null - all versions are compatable</returns>
		/// <returns>
		/// string - if not compatable, this string contains details.
		///			 	Adjust versions in LormeNixProductInformation ini to get past this error.
		///			 	Example: mini has data at version 9 and user's db is at 10, so newData <= min(oldData+1, relevantdbVersion)
		/// </returns>
		public string CheckVersionCompatibility()
		{
			var productInfo = LormeNixProductInformation.Instance;
			var minver = productInfo.MinSupportedDatabaseVersion;
			var maxver = productInfo.DatabaseVersion;
			var isLormeNixUser = RuntimeEnvironment.Instance.IsLormeNixUser;

			// is version in a usable range?
			if ((_dbSchemaVersion.CompareTo(minver, !isLormeNixUser, true) >= 0) &&
				(_dbSchemaVersion.CompareTo(maxver, !isLormeNixUser, true) <= 0))
			{
				return null;
			}

			// not usable, build details
			var error = String.Format(
				Resources.ImportVersionNotSupported,
				_dbSchemaVersion.ToString(false),
				minver.ToString(false),
				maxver.ToString(false));

			return error;
		}
	} // ReplicaData
}
