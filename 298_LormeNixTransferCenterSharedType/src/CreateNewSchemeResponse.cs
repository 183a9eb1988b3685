/*
 * Response contract returning a new scheme; assigning null stores a fresh Scheme, so Init never
 * leaves it null.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class CreateNewSchemeResponse : DataResponseBase
	{
		private Scheme _scheme;

		[DataMember]
		public Scheme Scheme
		{
			get { return _scheme; }
			set { SetObject(ref _scheme, value ?? new Scheme()); }
		}

		protected override void Init()
		{
			base.Init();

			Scheme = null;
		}
	}
}
