/*
 * Response contract returning a user identifier; null becomes an empty string, so Init's null
 * assignment leaves it empty rather than null.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class AddUserOptionsResponse : DataResponseBase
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
