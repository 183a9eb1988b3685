/*
 * Request contract carrying one UserOptions object; assigning null stores a new UserOptions
 * instead, so Init's reset yields a default object, not null.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class AddUserOptionsRequest : DataRequestBase
	{
		private UserOptions _userOptions;

		[DataMember]
		public UserOptions UserOptions
		{
			get { return _userOptions; }
			set { SetObject(ref _userOptions, value ?? new UserOptions()); }
		}

		protected override void Init()
		{
			base.Init();

			UserOptions = null;
		}
	}
}
