/*
 * Models a structure group with delivery data. Its scheduled and delivered dates come from its
 * tracking points, matched by fixed definition ids, and it owns a collection of purchase order
 * numbers. Outside callers get a read-only view of that collection, while code in the assembly
 * reaches the live collection through GetPurchaseOrderNumbers. Copies start with no purchase order
 * numbers, and change detection handles only the purchase order field itself, passing every other
 * field to the base class.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.ManagementApp.Interfaces.Production;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
	/// <summary>
	/// StructureDeliveryGroup is a collection of structure groups.
	/// </summary>
	[Serializable]
	public class StructureDeliveryGroup : StructureGroup
	{
		#region Fields

		/// <summary>
		/// Definition ids that the date properties below look for in TrackingPoints.
		/// </summary>
		private static readonly Guid _scheduledTrackingPointId = new Guid("6DD6CC83-790C-4814-98BF-B4CEDFEB1C12");
		private static readonly Guid _deliveredTrackingPointId = new Guid("DDE6F4A8-B4DB-47FE-AAA3-E86FF1627496");

		/// <summary>
		/// Changes to this collection are computed in GetChangesFromEntityCollectionField.
		/// </summary>
		[RelatedEntityCollection]
		private EntityCollection<PurchaseOrderNumber> _purchaseOrderNumbers = new EntityCollection<PurchaseOrderNumber>();

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of StructureDeliveryGroup.
		/// </summary>
		public StructureDeliveryGroup()
			: base(GroupType.StructureDeliveryGroup)
		{
		}

		/// <summary>
		/// Initializes a new instance of StructureDeliveryGroup by providing its <paramref name="id"/>.
		/// </summary>
		/// <param name="id">Id of this object.</param>
		public StructureDeliveryGroup(Guid id)
			: base(id, GroupType.StructureDeliveryGroup)
		{
		}

		/// <summary>
		/// Initializes a new instance of StructureDeliveryGroup.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="databaseId"></param>
		/// <param name="containerId"></param>
		/// <param name="containerDbId"></param>
		/// <param name="reference"></param>
		/// <param name="description"></param>
		/// <param name="note"></param>
		/// <param name="order"></param>
		/// <param name="selectionListsId"></param>
		/// <param name="createdTime"></param>
		/// <param name="timestamp"></param>
		/// <param name="productionStatus"></param>
		/// <param name="productionReference"></param>
		/// <param name="productionProjectReference"></param>
		/// <param name="productionProjectId"></param>
		public StructureDeliveryGroup(Guid id, long databaseId, Guid containerId, long containerDbId, string reference, string description, string note, int order, Guid? selectionListsId, long createdTime, SqlBinary timestamp, ProductionStatus productionStatus, string productionReference, string productionProjectReference, long productionProjectId)
			: base(id, databaseId, containerId, containerDbId, GroupType.StructureDeliveryGroup, reference, description, note, order, selectionListsId, createdTime, timestamp, productionStatus, productionReference, productionProjectReference, productionProjectId, default(long?))
		{

		}

		#endregion Constructors

		#region properties

		public DateTime? ScheduledDate
		{
			get
			{
				// Takes the first tracking point with the scheduled definition id, and returns
				// null when there is none.
				var scheduledDatePoint = TrackingPoints.FirstOrDefault(x => x.TrackingPointDefinitionId == _scheduledTrackingPointId);
				return scheduledDatePoint != null ? scheduledDatePoint.TrackingPointDate : null;
			}
		}

		public DateTime? DeliveredDate
		{
			get
			{
				// Same lookup as ScheduledDate, but for the delivered definition id.
				var deliveredDatePoint = TrackingPoints.FirstOrDefault(x => x.TrackingPointDefinitionId == _deliveredTrackingPointId);
				return deliveredDatePoint != null ? deliveredDatePoint.TrackingPointDate : null;
			}
		}

		public override BusinessObjectType BusinessObjectType
		{
			get { return BusinessObjectType.StructureDeliveryGroup; }
		}

		public IReadOnlyList<PurchaseOrderNumber> PurchaseOrderNumbers
		{
			// A new wrapper is made on each get. It shows later changes to the underlying
			// collection but cannot change it.
			get { return new ReadOnlyObservableCollection<PurchaseOrderNumber>( _purchaseOrderNumbers ); }
		}

		/// <summary>
		/// Gives internal code the mutable collection that PurchaseOrderNumbers exposes only as
		/// read-only.
		/// </summary>
		internal EntityCollection<PurchaseOrderNumber> GetPurchaseOrderNumbers()
		{
			return _purchaseOrderNumbers;
		}

		#endregion properties

		protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
		{
			base.ResolveDependencies(copy, idDictionary);

			var clone = (StructureDeliveryGroup)copy;
			// Gives the copy an empty collection, so it holds no purchase order numbers and shares
			// no collection with this instance.
			clone._purchaseOrderNumbers = new EntityCollection<PurchaseOrderNumber>();
		}

		protected override LinkedCollection<ChangedEntity> GetChangesFromEntityCollectionField(ChangedEntityContext context, BaseEntity other)
		{
			// Only the purchase order field with a non-null comparison target is handled here; all
			// other cases go to the base implementation.
			if( context.FieldName != "_purchaseOrderNumbers" || other == null )
			{
				return base.GetChangesFromEntityCollectionField(context, other);
			}

			var changes = new LinkedCollection<ChangedEntity>();
			var g = other as StructureDeliveryGroup;

			// Counts are compared first, then ids in order. A reordering alone, such as this [A,B]
			// against other [B,A], enters the block, but both loops find nothing and the result is
			// empty.
			if( _purchaseOrderNumbers.Count != g._purchaseOrderNumbers.Count ||
			    !_purchaseOrderNumbers.Select(pon => pon.Id).SequenceEqual(g._purchaseOrderNumbers.Select(o => o.Id)) )
			{
				// Ids present only in other are reported with Modified status.
				foreach( PurchaseOrderNumber po in g._purchaseOrderNumbers )
				{
					if( !_purchaseOrderNumbers.Any(p => p.Id == po.Id) )
					{
						changes.Add(ChangedEntityHelper.CreateChangedEntity(context, po, ChangedStatus.Modified));
					}
				}
				// Ids present only here are reported with Added status.
				foreach( PurchaseOrderNumber po in _purchaseOrderNumbers )
				{
					if( g._purchaseOrderNumbers.FirstOrDefault(s => s.Id == po.Id) == null )
					{
						changes.Add(ChangedEntityHelper.CreateChangedEntity(context, po, ChangedStatus.Added));
					}
				}
			}

			// The result is empty when both collections hold the same ids in the same order.
			return changes;
		}
	}
}
