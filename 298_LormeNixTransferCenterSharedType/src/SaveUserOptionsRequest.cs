/*
 * Request contract carrying user options to save; a null assignment stores a new UserOptions, so
 * Init's reset never leaves it null.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class SaveUserOptionsRequest : DataRequestBase
	{
		private UserOptions _options;

		[DataMember]
		public UserOptions Options
		{
			get { return _options; }
			set { SetObject(ref _options, value ?? new UserOptions()); }
		}

		protected override void Init()
		{
			base.Init();

			Options = null;
		}
	}
}
