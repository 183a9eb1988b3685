/*
 * Request contract naming the delivery address to delete; null becomes a new DeliveryAddress, so
 * Init leaves an empty object rather than null.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class DeleteDeliveryAddressRequest : DataRequestBase
	{
		private DeliveryAddress _address;

		[DataMember]
		public DeliveryAddress Address
		{
			get { return _address; }
			set { SetObject(ref _address, value ?? new DeliveryAddress()); }
		}

		protected override void Init()
		{
			base.Init();

			Address = null;
		}
	}
}
