/*
 * Request contract adding no members to DataRequestBase.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class GetCompaniesRequest : DataRequestBase
	{
	}
}
