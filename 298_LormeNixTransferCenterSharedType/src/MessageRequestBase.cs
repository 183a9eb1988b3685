/*
 * Message request base adding a suite identifier header; null assignments become an empty string,
 * which is how Init resets it.
 */
using System;
using System.ServiceModel;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[MessageContract]
	public abstract class MessageRequestBase : MessageContractBase
	{
		private string _suiteId;

		[MessageHeader]
		public string SuiteId
		{
			get { return _suiteId; }
			set { Set(ref _suiteId, value ?? string.Empty); }
		}

		protected override void Init()
		{
			base.Init();

			SuiteId = null;
		}
	}
}
