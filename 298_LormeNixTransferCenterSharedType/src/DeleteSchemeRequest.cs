/*
 * Request contract naming the scheme to delete; assigning null stores a new Scheme, so Init's
 * reset never leaves it null.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class DeleteSchemeRequest : DataRequestBase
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
