using System;
using System.ServiceModel;

namespace LormeNix.TransferCenter.SharedTypes
{
	/// <summary>
	/// Message request addressed to one plugin; PluginId is sent as a header.
	/// </summary>
	[Serializable]
	[MessageContract]
	public abstract class PluginMessageRequest : MessageRequestBase
	{
		private string _pluginId;

		[MessageHeader]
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
