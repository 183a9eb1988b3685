/*
 * Request contract carrying one delivery address; its setter swaps null for a new DeliveryAddress,
 * so Init's reset leaves an empty address, not null.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class AddDeliveryAddressRequest : DataRequestBase
	{
		private DeliveryAddress _address;

		[DataMember]
		public DeliveryAddress Address
		{
			get { return _address; }
			set { SetObject(ref _address, value  ?? new DeliveryAddress()); }
		}

		protected override void Init()
		{
			base.Init();

			Address = null;
		}
	}
}
