/*
 * Two response contracts: one carrying a list of UserOptions, one carrying a single UserOptions.
 * Each Init assigns null through its setter, which substitutes an empty list or a new UserOptions.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class UserOptionCollectionResponse : DataResponseBase
	{
		private System.Collections.Generic.List<UserOptions> _users;
		[DataMember]
		public System.Collections.Generic.List<UserOptions> Users
		{
			get { return _users; }
			set { SetObject(ref _users, value ?? new System.Collections.Generic.List<UserOptions>(), nameof(Users)); }
		}

		#region Observable

		protected override void Init()
		{
			base.Init();

			Users = null;
		}

		#endregion Observable
	}

	[Serializable]
	[DataContract]
	public sealed class UserOptionsResponse : DataResponseBase
	{
		private UserOptions _options;
		[DataMember]
		public UserOptions Options
		{
			get { return _options; }
			// A missing Options value is replaced by a fresh default UserOptions, so Options can
			// be read without a null check.
			set { SetObject(ref _options, value ?? new UserOptions(), nameof(Options)); }
		}

		#region Observable

		protected override void Init()
		{
			base.Init();

			Options = null;
		}

		#endregion Observable
	}
}
