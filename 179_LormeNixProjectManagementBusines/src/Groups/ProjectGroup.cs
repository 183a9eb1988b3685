using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
	/// <summary>
	/// ProjectGroup is a collection of structure groups.
	/// </summary>
	[Serializable]
	public abstract class ProjectGroup : Group
	{
		[RelatedEntityCollection]
		private OrderedEntityCollection<StructureGroup> _structureGroups = new OrderedEntityCollection<StructureGroup>();

		#region Constructors

		/// <summary>
		/// Initializes a new instance of ProjectGroup.
		/// </summary>
		/// <param name="groupType"></param>
		protected ProjectGroup(GroupType groupType)
			: base(groupType)
		{
		}

		/// <summary>
		/// Initializes a new instance of ProjectGroup by providing its <paramref name="id"/>.
		/// </summary>
		/// <param name="id"></param>
		/// <param name="groupType"></param>
		protected ProjectGroup(Guid id, GroupType groupType)
			: base(id, groupType)
		{
		}

		/// <summary>
		/// Initializes a new instance of ProjectGroup.
		/// </summary>
		/// <param name="id">Id of this object.</param>
		/// <param name="databaseId"></param>
		/// <param name="containerId">Id of the container that contains this object.</param>
		/// <param name="containerDbId"></param>
		/// <param name="groupType">Type of the Group.</param>
		/// <param name="reference"></param>
		/// <param name="description"></param>
		/// <param name="note"></param>
		/// <param name="order"></param>
		/// <param name="createdTime"></param>
		/// <param name="timestamp"></param>
		protected ProjectGroup(Guid id, long databaseId, Guid containerId, long containerDbId, GroupType groupType, string reference, string description, string note, int order, long createdTime, SqlBinary timestamp) : base(id, databaseId, containerId, containerDbId, groupType, reference, description, note, order, createdTime, timestamp)
		{
			TimeStamp = timestamp;
		}

		#endregion Constructors

		#region properties

		/// <returns cref="T:System.Collections.Generic.IEnumerable`1"/> of the <see cref="StructureGroup"/> that contain this group.
		public override IEntityCollection GroupItems
		{
			get { return _structureGroups; }
		}

		#endregion properties

		#region framework

		protected override LinkedCollection<ChangedEntity> GetChangesFromEntityCollectionField(ChangedEntityContext context, BaseEntity other)
		{
			// Only the structure-group collection gets the custom comparison; every other
			// collection field, and a null other, falls back to the base rules.
			if( context.FieldName != "_structureGroups" || other == null )
			{
				return base.GetChangesFromEntityCollectionField(context, other);
			}

			var changes = new LinkedCollection<ChangedEntity>();
			var g = other as ProjectGroup;

			// set item order because when a project or production group doesn't have changes, it's item order will not be updated and then
			// it will look like we have a conflict when there is none
			for( int i = 0; i < g._structureGroups.Count(); i++ )
			{
				// The other group's item orders are set from their position first, so a group with
				// no changes still carries current orders and does not look like a conflict.
				g._structureGroups[ i ].ItemOrder = i;
			}

			// A count or order difference in the id sequence counts as a change. For example,
			// [A,B] against [B,A] differs even though the same groups are present.
			if( _structureGroups.Count != g._structureGroups.Count ||
			    !_structureGroups.Select(s => s.Id).SequenceEqual(g._structureGroups.Select(o => o.Id)) )
			{
				// When the lists differ, every structure group in the other copy is reported with
				// Deleted status, whether or not this group still holds it.
				foreach( StructureGroup x in g._structureGroups )
				{
					changes.Add(ChangedEntityHelper.CreateChangedEntity(context, x, ChangedStatus.Removed));
				}
				// Groups held here but missing from the other copy are reported only when this
				// list is longer than the other.
				if( _structureGroups.Count > g._structureGroups.Count )
				{
					foreach( StructureGroup group in _structureGroups )
					{
						if( g._structureGroups.FirstOrDefault(s => s.Id == group.Id) == null )
						{
							changes.Add(ChangedEntityHelper.CreateChangedEntity(context, group, ChangedStatus.Removed));
						}
					}
				}
			}

			// An empty result means the id sequences matched exactly in count and order.
			return changes;
		}

		#endregion framework

		#region merging

		/// <summary>
		/// Brings this group in line with an edited clone: adds groups from the cache, copies item
		/// orders and timestamps, drops groups the clone no longer has, then sorts.
		/// </summary>
		public void MergeProjectStructureGroupChanges(ProjectGroup clone, IReadOnlyCache<Guid, StructureGroup> cache, IEnumerable<StructureGroup> clonedRemovedGroups)
		{
			foreach( StructureGroup clonedStructureGroup in clone._structureGroups )
			{
				StructureGroup structureGroup = _structureGroups.FirstOrDefault(c => c.Id == clonedStructureGroup.Id);
				if( structureGroup == null )
				{
					// A structure group new to this group is taken from the cache, not from the
					// clone, so the cache must hold every id the clone holds.
					structureGroup = cache.GetValue(clonedStructureGroup.Id);
					structureGroup.ItemOrder = clonedStructureGroup.ItemOrder;
					_structureGroups.Add(structureGroup);
				}
				else
				{
					structureGroup.ItemOrder = clonedStructureGroup.ItemOrder;
				}
				UpdateCachedGroupItems(structureGroup, clonedStructureGroup);
			}
			// The ids are gathered into an array first because the loop below removes items from
			// the collection it would otherwise be reading.
			Guid[] removedIds = _structureGroups.Select(s => s.Id).Except(clone._structureGroups.Select(s => s.Id)).ToArray();
			foreach( Guid id in removedIds )
			{
				StructureGroup group = _structureGroups.First(s => s.Id == id);
				StructureGroup clonedGroup = clonedRemovedGroups.FirstOrDefault(x => x.Id == id);
				_structureGroups.Remove(group);
				// A removed group still takes the clone's item orders and timestamps when the
				// caller passes its cloned copy.
				if( clonedGroup != null )
				{
					UpdateCachedGroupItems(group, clonedGroup);
				}
			}
			// Sorting last puts groups added at the end, and reordered ones, into item order.
			_structureGroups.Sort();
		}

		/// <summary>
		/// Copies the timestamp and each item's project group order from the clone. Items that
		/// exist only in the clone are skipped.
		/// </summary>
		private void UpdateCachedGroupItems(StructureGroup cachedStructureGroup, StructureGroup clonedStructureGroup)
		{
			IEnumerable<GroupItem> cachedGroupItems = cachedStructureGroup.GroupItems.OfType<GroupItem>();
			cachedStructureGroup.TimeStamp = clonedStructureGroup.TimeStamp;

			foreach( GroupItem clonedItem in clonedStructureGroup.GroupItems.OfType<GroupItem>() )
			{
				GroupItem item = cachedGroupItems.FirstOrDefault(x => x.Id == clonedItem.Id);
				if( item == null )
				{
					continue;
				}
				item.ProjectGroupItemOrder = clonedItem.ProjectGroupItemOrder;
				item.TimeStamp = clonedItem.TimeStamp;
			}
		}

		#endregion merging
	}
}
