/*
 * Top of a persisted scheme set, tying a configuration block id and a settings id to the root
 * SchemeGroupData; every scheme is reached from there through nested groups.
 */
using System;

using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.SystemConfiguration
{
	[PersistentlySerializable]
	public sealed class SchemeSetData
	{
		private Guid _configurationBlocksId;
		private Guid _settingsId;
		private SchemeGroupData _group;

		public Guid ConfigurationBlocksId
		{
			get { return _configurationBlocksId; }
			set { _configurationBlocksId = value; }
		}

		public Guid SettingsId
		{
			get { return _settingsId; }
			set { _settingsId = value; }
		}

		public SchemeGroupData Group
		{
			get { return _group; }
			set { _group = value; }
		}
	}
}
