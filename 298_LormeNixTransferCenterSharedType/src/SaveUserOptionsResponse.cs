/*
 * Response contract adding no members to DataResponseBase.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class SaveUserOptionsResponse : DataResponseBase
	{
	}
}
