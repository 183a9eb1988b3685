/*
 * Cacheable entity that pairs a version string with a description.
 */
using System;

using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
	public class DataVersion : CacheableEntity
	{
		private string _description;
		private string _version;

		public DataVersion()
		{
		}

		public DataVersion(Guid id)
			: base(id)
		{
		}

		/// <summary>
		/// Assigns the fields directly, without change notifications.
		/// </summary>
		public DataVersion(Guid id, string version, string description)
			: this(id)
		{
			_description = description;
			_version = version;
		}

		public string Version
		{
			get { return _version; }
			set { SetString(ref _version, value, () => Version); }
		}

		/// <summary>
		/// Parses the stored string into a new SchemaVersion on every read, so changes to Version
		/// show up at once.
		/// </summary>
		public SchemaVersion DBVersion => new SchemaVersion(_version);

		public string Description
		{
			get { return _description; }
			set { SetString(ref _description, value, () => Description); }
		}
	}
}
