/*
 * Contract returning a list of truss items; the list is a plain auto-property and may be null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class GetTrussListResponse : DataContractBase
	{
		[DataMember]
		public List<Truss_Item> TrussList { get; set; }
	}
}
