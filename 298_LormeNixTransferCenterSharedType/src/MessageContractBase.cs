/*
 * Message-contract counterpart of DataContractBase: every instance is stamped with the current API
 * schema version, sent as a message header instead of a body member.
 */
using LormeNix.TransferCenter.SharedTypes.API;
using System;
using System.ServiceModel;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[MessageContract]
	public abstract class MessageContractBase : Observable
	{
		private uint _schemaVersion;

		public MessageContractBase()
		{
			SchemaVersion = TransferCenterAPI.TransferCenterSchemaVersion;
		}

		[MessageHeader]
		public uint SchemaVersion
		{
			get { return _schemaVersion; }
			set { Set(ref _schemaVersion, value); }
		}
	}
}
