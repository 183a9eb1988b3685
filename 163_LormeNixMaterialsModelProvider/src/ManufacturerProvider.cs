/*
 * Wraps one Manufacturer record and turns changes to it into database writes through
 * SqlManufacturer. Update writes only when Same reports a difference and then returns a new
 * provider, so each instance keeps the record it was built with. Delete removes the row by this
 * provider's Id.
 */
using System;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelProvider
{
	/// <summary>
	/// Manufacturer provider.
	/// </summary>
	internal class ManufacturerProvider : IManufacturerProvider
	{
		private readonly Manufacturer _manufacturer;

		public Guid Id
		{
			get { return _manufacturer.Id; }
		}

		public Manufacturer Manufacturer
		{
			get { return _manufacturer; }
		}

		public ManufacturerProvider(Manufacturer manufacturer)
		{
			_manufacturer = manufacturer;
		}

		#region IManufacturerProvider Members

		public IManufacturerProvider Update( ITransactionProvider itransaction, Manufacturer manufacturer )
		{
			if (_manufacturer.Same(manufacturer))
				return this;

			var transaction = (TransactionProvider)itransaction;
			SqlManufacturer.Update(transaction, Id, manufacturer);
			return new ManufacturerProvider(manufacturer);
		}

		public void Delete( ITransactionProvider itransaction, IManufacturerProvider self )
		{
			var transaction = (TransactionProvider)itransaction;
			SqlManufacturer.Delete(transaction, Id);
		}

		#endregion
	}
}
