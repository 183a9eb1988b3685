/*
 * Data request base adding a plugin identifier; null becomes an empty string, so Init leaves it
 * empty for subclasses to fill.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public abstract class PluginDataRequest : DataRequestBase
	{
		private string _pluginId;

		[DataMember]
		public string PluginId
		{
			get { return _pluginId; }
			set { Set(ref _pluginId, value ?? string.Empty); }
		}

		protected override void Init()
		{
			base.Init();

			PluginId = null;
		}
	}
}
