/*
 * Contract returning comment text as a plain auto-property with no null substitution.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class GetCommentsResponse : DataContractBase
	{
		[DataMember]
		public string Comments { get; set; }
	}
}
