/*
 * Base for data contracts that stamps every new instance with the current API schema version,
 * carried as a serialized data member alongside the payload.
 */
using LormeNix.TransferCenter.SharedTypes.API;
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public abstract class DataContractBase : Observable
	{
		private uint _schemaVersion;

		public DataContractBase()
		{
			SchemaVersion = TransferCenterAPI.TransferCenterSchemaVersion;
		}

		[DataMember]
		public uint SchemaVersion
		{
			get { return _schemaVersion; }
			set { Set(ref _schemaVersion, value); }
		}
	}
}
