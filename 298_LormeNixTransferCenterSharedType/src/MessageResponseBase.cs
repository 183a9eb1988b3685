/*
 * Message response base adding no members to MessageContractBase.
 */
using System;
using System.ServiceModel;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[MessageContract]
	public abstract class MessageResponseBase : MessageContractBase
	{
	}
}
