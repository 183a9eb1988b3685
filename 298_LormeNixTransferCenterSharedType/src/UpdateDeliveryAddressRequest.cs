/*
 * Request contract carrying one delivery address plus the suite id from DataRequestBase. Init
 * resets both, leaving an empty suite id and a new DeliveryAddress.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// UpdateDeliveryAddressRequest
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class UpdateDeliveryAddressRequest : DataRequestBase
    {
        #region Private Properties

        private DeliveryAddress _address;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        [DataMember]
        public DeliveryAddress Address
        {
            get => _address;
            // Null becomes a new DeliveryAddress, so the address is never null after construction
            // or deserialization.
            set => SetObject(ref _address, value ?? new DeliveryAddress());
        }

        #endregion

        #region Overrides of DataContractBase

        protected override void Init()
        {
            base.Init();

            Address = null;
        }

        #endregion
    }
}
