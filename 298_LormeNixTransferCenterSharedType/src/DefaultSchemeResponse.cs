/*
 * Response contract returning the default scheme; a null assignment is replaced by a new Scheme,
 * which is what Init's reset produces.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class DefaultSchemeResponse : DataResponseBase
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
