/*
 * Holds a purchase order number with its type and description for an owner, referenced both by the
 * owner's Guid and by a numeric owner database id. ParentId and OwnerId are the same value. When
 * an entity graph is copied, ResolveDependencies points the copy at the copied owner and resets
 * its numeric owner id.
 */
using LormeNix.Infrastructure.Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;

namespace LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders
{
	[Serializable]
	public class PurchaseOrderNumber : CacheableEntity, IParentId
	{
		public Guid OwnerId
		{
			get { return _ownerId; }
			set
			{
				if (_ownerId != value)
				{
					_ownerId = value;
					OnPropertyChanged("OwnerId");
				}
			}
		}

		public long OwnerDbId
		{
			get { return _ownerDbId; }
			set
			{
				if (_ownerDbId != value)
				{
					_ownerDbId = value;
					OnPropertyChanged("OwnerDbId");
				}
			}
		}

		public PurchaseOrderNumberType PurchaseOrderNumberTypeValue
		{
			get { return _purchaseOrderNumberType; }
			set
			{
				if (_purchaseOrderNumberType != value)
				{
					_purchaseOrderNumberType = value;
					OnPropertyChanged("PurchaseOrderNumberTypeValue");
				}
			}
		}

		public string PurchaseOrderNumberValue
		{
			get { return _purchaseOrderNumber; }
			set
			{
				if (_purchaseOrderNumber != value)
				{
					_purchaseOrderNumber = value;
					OnPropertyChanged("PurchaseOrderNumberValue");
				}
			}
		}

		public string Description
		{
			get { return _description; }
			set
			{
				if (_description != value)
				{
					_description = value;
					OnPropertyChanged("Description");
				}
			}
		}

		public PurchaseOrderNumber() { }

		/// <summary>
		/// Unlike the property setters, these assignments raise no notifications, and a null number
		/// or description passed here replaces the empty-string defaults.
		/// </summary>
		public PurchaseOrderNumber(Guid id, Guid ownerId, PurchaseOrderNumberType purchaseOrderNumberType, string purchaseOrderNumber, string description, long ownerDbId, SqlBinary timestamp, long databaseId)
			: base(id)
		{
			_ownerId = ownerId;
			_ownerDbId = ownerDbId;
			_purchaseOrderNumberType = purchaseOrderNumberType;
			_purchaseOrderNumber = purchaseOrderNumber;
			_description = description;
			TimeStamp = timestamp;
			_databaseId = databaseId;
		}

		/// <summary>
		/// Returns the raw number, which is null if null was passed to the constructor or setter.
		/// </summary>
		public override string ToString()
		{
			return _purchaseOrderNumber;
		}

		public Guid ParentId
		{
			get { return _ownerId; }
		}

		/// <summary>
		/// The idDictionary indexer throws KeyNotFoundException if the owner was not part of the
		/// copy, so the owner must be copied along with it. OwnerDbId is reset to 0 through the
		/// property, raising a notification, while the owner Guid is written straight to the field.
		/// </summary>
		protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
		{
			base.ResolveDependencies(copy, idDictionary);

			var newPoNumber = (PurchaseOrderNumber)copy;
			newPoNumber._ownerId = idDictionary[_ownerId];
			newPoNumber.OwnerDbId = 0;
		}

		private Guid _ownerId;
		private PurchaseOrderNumberType _purchaseOrderNumberType;
		private string _purchaseOrderNumber = string.Empty;
		private string _description = string.Empty;
		private long _ownerDbId;
	}
}
