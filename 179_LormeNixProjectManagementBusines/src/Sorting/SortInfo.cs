using System;

namespace LormeNix.ProjectManagement.BusinessEntities.Sorting
{
	/// <summary>
	/// A single piece of sort information
	/// </summary>
	public abstract class SortInfo
	{
		private readonly Guid _projectId;
		private readonly Guid _parentId;
		private readonly Guid _ownerId;
		private readonly SortOwnerType _ownerType;
		private Int32 _sortOrder;
		private readonly Int64 _createdTime;
		private readonly String _reference;
		private Int64 _ownerDbId;
		private Int64 _projectDbId;
		private Int64 _parentDbId;

		/// <summary>
		/// The Id of the project owning this information
		/// </summary>
		public Guid ProjectId
		{
			get { return _projectId; }
		}

		/// <summary>
		/// The Id of the parent of the item owning this information
		/// </summary>
		public Guid ParentId
		{
			get { return _parentId; }
		}

		/// <summary>
		/// The owner Id
		/// </summary>
		public Guid OwnerId
		{
			get { return _ownerId; }
		}

		/// <summary>
		/// The owner type
		/// </summary>
		public SortOwnerType OwnerType
		{
			get { return _ownerType; }
		}

		/// <summary>
		/// The zero based index of the owner in the pre-grouped parent's children collection
		/// </summary>
		public Int32 SortOrder
		{
			get { return _sortOrder; }
			set { _sortOrder = value; }
		}

		/// <summary>
		/// Mechanism by which SortOrder is preserved
		/// </summary>
		public Int64 CreatedTime
		{
			get { return _createdTime; }
		}

		/// <summary>
		/// Gets the reference string to display.
		/// </summary>
		/// <value>The reference to use for displaying in the view model ui.</value>
		public virtual String Reference
		{
			get { return _reference; }
		}

		/// <summary>
		/// The internal DB Id of the parent of the item owning this information
		/// </summary>
		public Int64 ParentDbId
		{
			get { return _parentDbId; }
		}

		/// <summary>
		/// The internal DB Id of the item owning this information
		/// </summary>
		public Int64 OwnerDbId
		{
			get { return _ownerDbId; }
		}

		/// <summary>
		/// The internal DB Id of the project owning this information
		/// </summary>
		public Int64 ProjectDbId
		{
			get { return _projectDbId; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="projectId">The id of the project owning the object this object describes</param>
		/// <param name="parentId">The id of the parent owning the object this object describes</param>
		/// <param name="ownerId">The owner Id of the object this object describes</param>
		/// <param name="ownerType">The owner type</param>
		/// <param name="sortIndex">The zero based sort index in the parent's children collection</param>
		/// <param name="createdTime">TimeSpan.Ticks of the moment this object was created</param>
		/// <param name="reference">The reference string for the object this object describes</param>
		/// <param name="projectDbId">The DB ID of the project owning the object this object describes</param>
		/// <param name="parentDbId">The DB Id of the parent of the item owning the object this object describes</param>
		/// <param name="ownerDbId">The DB Id of the object this object describes</param>
		protected SortInfo(Guid projectId, Guid parentId, Guid ownerId, SortOwnerType ownerType, Int32 sortIndex, Int64 createdTime, String reference, Int64 projectDbId, Int64 parentDbId, Int64 ownerDbId)
		{
			_projectId = projectId;
			_parentId = parentId;
			_ownerId = ownerId;
			_ownerType = ownerType;
			// SortOrder is the only mutable ordering value; CreatedTime stays fixed, so it can
			// break ties when sort indexes collide or are rebuilt.
			_sortOrder = sortIndex;
			_createdTime = createdTime;
			_reference = reference;
			_parentDbId = parentDbId;
			_ownerDbId = ownerDbId;
			_projectDbId = projectDbId;
		}

		public override String ToString()
		{
			// Display and debugging both show the Reference, which subclasses may override.
			return Reference;
		}
		
		/// <summary>
		/// Combines two Reference Parts (usually name and description) for display purposes
		/// </summary>
		/// <param name="part1">The first reference part (usually name)</param>
		/// <param name="part2">The second reference part (usually description)</param>
		/// <returns>The combined parts</returns>
		/// <example>
		/// CombineReferenceParts("Roof Truss", "Top Chord = 2x4 WW D.F. No.2") yields
		/// "Roof Truss - Top Chord = 2x4 WW D.F. No.2"
		/// </example>
		protected String CombineReferenceParts(Object part1, Object part2)
		{
			// The separator is trimmed from both ends, so an empty or null part leaves no dangling
			// dash: ("Roof Truss", "") yields "Roof Truss" and ("", "Top Chord") yields "Top
			// Chord". Trim also strips spaces and dashes that belong to the parts themselves, so
			// "A-" with an empty second part yields "A".
			return String.Format("{0} - {1}", part1, part2).Trim(new Char[] { ' ', '-' });
		}
	}

	/// <summary>
	/// Creates sort information for entities
	/// </summary>
	public class SortInfoFactory
	{
		/// <summary>
		/// Creates a new SortInfo from an entity
		/// </summary>
		/// <param name="entity">Entity with details of the object to create sort info for</param>
		/// <param name="sortOwnerType">SortOwnerType of the object to create sort info for</param>
		/// <param name="projectId">Id of the project owning the object to create sort info for</param>
		/// <param name="projectDbId">DBId of the project owning the object to create sort info for</param>
		/// <returns>A SortInfo of the correct type for the SortOwnerType being requested</returns>
		public static SortInfo CreateSortInfo(Infrastructure.Entity.BaseEntity entity, SortOwnerType sortOwnerType, Guid projectId, Int64 projectDbId)
		{
			SortInfo retValue = null;

			// The entity is cast to the type matching sortOwnerType; a mismatched pair throws
			// InvalidCastException rather than returning null.
			switch (sortOwnerType)
			{
				case SortOwnerType.OrderTransaction:
					InquiriesQuotesOrders.OrderTransaction transaction = (InquiriesQuotesOrders.OrderTransaction)entity;
					// Every factory branch starts SortOrder at zero; the real position is expected
					// to be assigned after creation through the SortOrder setter. DatabaseId.Value
					// throws if the entity has not been saved, so only persisted entities can be
					// passed here.
					retValue = new OrderTransactionSortInfo(projectId, entity.Id, 0, transaction.CreatedTime, transaction.Reference, projectDbId, entity.DatabaseId.Value, sortOwnerType);
					break;

				case SortOwnerType.Structure:
					ProductItemStructures.Structure structure = (ProductItemStructures.Structure)entity;
					retValue = new StructureSortInfo(projectId, structure.TransactionsId, structure.Id, 0, structure.CreatedTime, structure.Reference, projectDbId,
						structure.TransactionsDbId, structure.DatabaseId.Value, sortOwnerType);
					break;

				case SortOwnerType.Set:
					ProductItemStructures.Set set = (ProductItemStructures.Set)entity;
					retValue = new SetSortInfo(projectId, set.StructureId, set.SetParentId, set.Id, 0, set.CreatedTime, set.Name, set.SetTypeId,
						set.DatumHeight, projectDbId, set.StructureDbId, set.SetParentDbId, set.DatabaseId.Value, sortOwnerType);
					break;

				case SortOwnerType.ComponentItem:
					ProductItemStructures.ComponentItem component = (ProductItemStructures.ComponentItem)entity;
					retValue = new ComponentItemSortInfo(projectId, component.StructureId, component.SetId,
						component.ParentItemsId, component.Id, 0, component.CreatedTime, component.Name, projectDbId, component.StructureDbId, component.SetDbId,
						component.ParentItemsDbId, component.DatabaseId.Value, sortOwnerType);
					break;

				case SortOwnerType.IndividualItem:
					ProductItemStructures.IndividualItem individual = (ProductItemStructures.IndividualItem)entity;
					retValue = new IndividualItemSortInfo(projectId, individual.StructureId, individual.SetId, individual.Id, 0, individual.CreatedTime, individual.Name,
						individual.Description, individual.Piece.ActualMeasurement, projectDbId, individual.StructureDbId, individual.SetDbId, individual.DatabaseId.Value, sortOwnerType,
						individual.Piece.StockLength, individual.NameSuffix);
					break;

				case SortOwnerType.CompositeItem:
					ProductItemStructures.CompositeItem composite = (ProductItemStructures.CompositeItem)entity;
					retValue = new CompositeItemSortInfo(projectId, composite.StructureId, composite.SetId, composite.Id, 0, composite.CreatedTime, composite.Name,
						composite.Description, projectDbId, composite.StructureDbId, composite.SetDbId, composite.DatabaseId.Value, sortOwnerType, composite.NameSuffix);
					break;

				case SortOwnerType.Item:
					ProductItemStructures.Item item = (ProductItemStructures.Item)entity;
					// Items carry no parent item here, so both the parent id and parent DB id are
					// passed as null.
					retValue = new ItemSortInfo(projectId, item.StructureId, item.SetId, null, item.Id, SortOwnerType.Item, 0, item.CreatedTime, item.Name, projectDbId, item.StructureDbId, item.SetDbId, null, item.DatabaseId.Value);
					break;

				// All group kinds share one GroupSortInfo shape and keep the requested owner type,
				// so callers can still tell the group kinds apart.
				case SortOwnerType.BandingPack:
				case SortOwnerType.StructureDeliveryGroup:
				case SortOwnerType.StructureProductionGroup:
				case SortOwnerType.InvoiceGroup:
				case SortOwnerType.ProjectDeliveryGroup:
				case SortOwnerType.ProjectProductionGroup:
				case SortOwnerType.SupplierGroup:
					Groups.Group group = (Groups.Group)entity;
					retValue = new GroupSortInfo(projectId, group.ParentId, group.Id, sortOwnerType, 0, group.CreatedTime, group.Reference, projectDbId, group.ParentDbId, group.DatabaseId.Value);
					break;
			}

			// Owner types without a case fall through and return null, so callers must handle a
			// null result.
			return retValue;
		}
	}

	/// <summary>
	/// Information about a Structure object for sorting
	/// </summary>
	public class StructureSortInfo : SortInfo
	{
		/// <summary>
		/// The parent ids passed in are the owning transaction's ids, as supplied by the factory.
		/// </summary>
		public StructureSortInfo(Guid projectId, Guid parentId, Guid structureId, Int32 sortIndex, Int64 createdTime, String reference, Int64 projectDbId, Int64 parentDbId, Int64 structureDbId, SortOwnerType ownerType)
			: base(projectId, parentId, structureId, ownerType, sortIndex, createdTime, reference, projectDbId, parentDbId, structureDbId) { }
	}
	}
