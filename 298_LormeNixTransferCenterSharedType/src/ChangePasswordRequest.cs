/*
 * Contract carrying a user identifier and a new password; it derives straight from
 * DataContractBase, and Init resets both to empty because null becomes empty.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class ChangePasswordRequest : DataContractBase
	{
		private string _newPassword;
		private string _userId;

		[DataMember]
		public string NewPassword
		{
			get { return _newPassword; }
			set { Set(ref _newPassword, value ?? string.Empty); }
		}

		[DataMember]
		public string UserId
		{
			get { return _userId; }
			set { Set(ref _userId, value ?? string.Empty); }
		}

		protected override void Init()
		{
			base.Init();

			NewPassword = null;
			UserId = null;
		}
	}
}
