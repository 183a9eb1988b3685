/*
 * Holds one company linked to a parent record, with an optional contact, a type string and a sort
 * position. Each property writes through the base class's Set helper under its own name. When the
 * entity is copied, ResolveDependencies remaps the parent link.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.TransactionLocation;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders
{
	[Serializable]
	public class AssociatedCompany : BaseEntity, IParentId
	{
		#region Fields
		Guid _companyProfilesId;		
		Guid _parentId;
		Nullable<Guid> _contactId;
		long _parentDbId;
		string _type;
		int _sortOrder;
		#endregion
		
		#region Constructors
		public AssociatedCompany()
		{ }
		public AssociatedCompany(Guid id, long databaseId) : base(id, databaseId)
		{ }		
		/// <summary>
		/// Chains to the (id, databaseId) constructor first so the base identity is in place. It
		/// then fills the fields directly without going through the property setters, and sets
		/// TimeStamp last.
		/// </summary>
		public AssociatedCompany(Guid id,
			Guid companyProfileId,
			Guid parentId,
			long parentDbId,
			Nullable<Guid> contactId,
			SqlBinary timeStamp,			
			long databaseId,
			string type,
            int sortOrder) : this(id, databaseId)
		{
			_companyProfilesId = companyProfileId;
			_parentId = parentId;
			_parentDbId= parentDbId;
			_contactId = contactId;
			_type = type;
			_sortOrder = sortOrder;
			TimeStamp = timeStamp;
		}
		#endregion

		#region Properties
		public Guid CompanyProfilesId
		{
			get { return _companyProfilesId; }
			set { Set(ref _companyProfilesId, value, "CompanyProfilesId"); }
		}

		public Nullable<Guid> ContactId
		{
			get { return _contactId; }
			set { Set(ref _contactId, value, "ContactId"); }
		}

		public long ParentDbId
		{
			get { return _parentDbId; }
			set { Set(ref _parentDbId, value, "ParentDbId"); }
		}

		public string Type
		{
			get { return _type; }
			set { Set(ref _type, value, "Type"); }
		}

		public int SortOrder
		{
			get { return _sortOrder; }
			set { Set(ref _sortOrder, value, "SortOrder"); }
		}

		public Guid ParentId
		{
			get { return _parentId; }
			set { Set(ref _parentId, value, "ParentId"); }
		}
		#endregion

        #region Protected Methods

        /// <summary>
        /// Receives a copy of this entity and a map from old ids to new ones. ParentId is looked up
        /// in that map, so a parent id that is missing from it makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            base.ResolveDependencies(copy, idDictionary);
            var typedCopy = (AssociatedCompany)copy;

            typedCopy.ParentId = idDictionary[_parentId];
            // The parent database id is zeroed rather than copied, so the copy never carries the
            // source's value.
            typedCopy.ParentDbId = 0;
        }
        #endregion
    }
}
