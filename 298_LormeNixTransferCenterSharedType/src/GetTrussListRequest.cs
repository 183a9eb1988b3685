/*
 * Contract carrying a reference number as a plain auto-property that accepts null.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class GetTrussListRequest : DataContractBase
	{
		[DataMember]
		public string ReferenceNumber { get; set; }
	}
}
