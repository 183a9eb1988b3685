/*
 * Response contract returning the identifier of an added address; null is stored as an empty
 * string, which is how Init resets it.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	[DataContract]
	public sealed class AddDeliveryAddressResponse : DataResponseBase
	{
		private string _addressId;

		[DataMember]
		public string AddressId
		{
			get { return _addressId; }
			set { Set(ref _addressId, value ?? string.Empty); }
		}

		protected override void Init()
		{
			base.Init();

			AddressId = null;
		}
	}
}
