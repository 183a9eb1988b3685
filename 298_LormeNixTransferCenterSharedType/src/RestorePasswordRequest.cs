/*
 * Contract carrying a user identifier for password restoration; null becomes empty, so Init's
 * reset leaves an empty string.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class RestorePasswordRequest : DataContractBase
	{
		private string _userId;

		[DataMember]
		public string UserId
		{
			get { return _userId; }
			set { Set(ref _userId, value ?? string.Empty); }
		}

		protected override void Init()
		{
			base.Init();

			UserId = null;
		}
	}
}
