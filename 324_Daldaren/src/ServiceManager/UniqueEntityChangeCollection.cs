/*
 * Collects entity change notifications in three tables (changed, inserted and deleted), keeping at
 * most one entry per entity in each table and merging later notifications into existing entries.
 * Every entry carries a hint from a running counter, so enumeration returns changes in the order
 * their entries were first recorded across all tables. A delete moves an entity's insert or change
 * entry into the deleted table, and an add moves a delete entry back; both moves keep the old
 * hint.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;

namespace Daldaren.ServiceManager
{
	public class UniqueEntityChangeCollection : IEntityChangeCollection, IEnumerable<IEntityChange>, IEnumerable
	{
		/// <summary>
		/// Only new entries take a value from this counter; entries moved between tables keep their
		/// old one.
		/// </summary>
		private int nextSortHint;

		/// <summary>
		/// An entity held in both the changed and inserted tables counts twice.
		/// </summary>
		public int Count => changedItems.Count + insertedItems.Count + deletedItems.Count;

		public bool Add(IEntityChangeToken value)
		{
			// Only EntityChangeNode tokens are stored; any other token returns false.
			if (value is EntityChangeNode entityChangeNode)
			{
				bool flag = false;
				bool result = false;
				switch (entityChangeNode.ActionChanged)
				{
				case EntityAction.Change:
					// Changes to an entity already marked deleted are dropped. For an entity that
					// is already changed, a different node has its ChangeType flags ORed into the
					// stored node instead of adding an entry, and an equal node is ignored.
					if (!deletedItems.ContainsKey(entityChangeNode.EntityChanged))
					{
						flag = true;
						if (changedItems.TryGetValue(entityChangeNode.EntityChanged, out (IEntityChange, int) valueTuple))
						{
							if (!valueTuple.Item1.Equals(entityChangeNode))
							{
								valueTuple.Item1.ChangeType |= entityChangeNode.ChangeType;
								result = true;
							}
							flag = false;
						}
					}
					break;
				case EntityAction.Delete:
					// A delete takes the entity out of both the inserted and changed tables. If
					// both held it, the inserted entry's hint is kept, since the second move finds
					// the deleted table already filled. A new delete entry is made only when
					// neither table held the entity.
					if (!deletedItems.ContainsKey(entityChangeNode.EntityChanged))
					{
						bool swapped = false;
						if (insertedItems.ContainsKey(entityChangeNode.EntityChanged))
						{
							swapped |= SwapNodeBetweenLists(entityChangeNode, insertedItems, deletedItems);
						}
						if (changedItems.ContainsKey(entityChangeNode.EntityChanged))
						{
							swapped |= SwapNodeBetweenLists(entityChangeNode, changedItems, deletedItems);
						}
						flag = !swapped;
					}
					break;
				case EntityAction.Add:
					// An add for an entity marked deleted replaces the delete entry with the add
					// node at the same position. Otherwise, a new entry is made only if none
					// exists.
					if (!insertedItems.ContainsKey(entityChangeNode.EntityChanged))
					{
						bool swapped = false;
						if (deletedItems.ContainsKey(entityChangeNode.EntityChanged))
						{
							swapped = SwapNodeBetweenLists(entityChangeNode, deletedItems, insertedItems);
						}
						flag = !swapped;
					}
					break;
				}
				if (flag)
				{
					// Example: adds for A and then B get hints 0 and 1. A later delete of A moves
					// it to the deleted table, but A still enumerates before B.
					int item = nextSortHint++;
					switch (entityChangeNode.ActionChanged)
					{
					case EntityAction.Change:
						changedItems[entityChangeNode.EntityChanged] = (entityChangeNode, item);
						break;
					case EntityAction.Add:
						insertedItems[entityChangeNode.EntityChanged] = (entityChangeNode, item);
						break;
					case EntityAction.Delete:
						deletedItems[entityChangeNode.EntityChanged] = (entityChangeNode, item);
						break;
					}
					result = true;
				}
				return result;
			}
			return false;
		}

		public bool Contains(IEntityChangeToken item)
		{
			if (item is EntityChangeNode entityChangeNode)
			{
				switch (entityChangeNode.ActionChanged)
				{
					case EntityAction.Change:
						// A change counts as contained only when the stored node equals it; adds
						// and deletes match on the entity alone.
						return changedItems.TryGetValue(entityChangeNode.EntityChanged, out (IEntityChange, int) valueTuple) && valueTuple.Item1.Equals(entityChangeNode);
					case EntityAction.Add:
						return insertedItems.ContainsKey(entityChangeNode.EntityChanged);
					case EntityAction.Delete:
						return deletedItems.ContainsKey(entityChangeNode.EntityChanged);
				}
			}
			return false;
		}

		public void Remove(IEntityChangeToken item)
		{
			if (item is EntityChangeNode entityChangeNode)
			{
				switch (entityChangeNode.ActionChanged)
				{
				// Only the table for the token's action is touched, so entries for the same entity
				// in other tables remain.
				case EntityAction.Change:
					changedItems.Remove(entityChangeNode.EntityChanged);
					break;
				case EntityAction.Add:
					insertedItems.Remove(entityChangeNode.EntityChanged);
					break;
				case EntityAction.Delete:
					deletedItems.Remove(entityChangeNode.EntityChanged);
					break;
				}
			}
		}

		public virtual void Clear()
		{
			changedItems = new Dictionary<IEntity, (IEntityChange, int)>();
			insertedItems = new Dictionary<IEntity, (IEntityChange, int)>();
			deletedItems = new Dictionary<IEntity, (IEntityChange, int)>();
			nextSortHint = 0;
		}

		public void AddRange(IEnumerable<IEntityChangeToken> collection)
		{
			foreach (IEntityChangeToken item in collection)
			{
				Add(item);
			}
		}

		public IEnumerator<IEntityChange> GetEnumerator()
		{
			// Merges all three tables and orders them by hint, giving first-recorded order
			// whatever the table.
			return changedItems.Values.Concat(insertedItems.Values).Concat(deletedItems.Values).OrderBy(((IEntityChange, int) entry) => entry.Item2)
				.Select(((IEntityChange, int) entry) => entry.Item1)
				.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Returns false when the source table has no entry. Otherwise, stores the new node with
		/// the old hint, unless the target table already has an entry for the entity, which is then
		/// left as it is.
		/// </summary>
		private bool SwapNodeBetweenLists(EntityChangeNode node, Dictionary<IEntity, (IEntityChange, int)> tableToRemoveFrom, Dictionary<IEntity, (IEntityChange, int)> tableToAddTo)
		{
			if (!tableToRemoveFrom.TryGetValue(node.EntityChanged, out (IEntityChange, int) valueTuple))
			{
				return false;
			}
			tableToRemoveFrom.Remove(node.EntityChanged);
			if (!tableToAddTo.ContainsKey(node.EntityChanged))
			{
				tableToAddTo[node.EntityChanged] = (node, valueTuple.Item2);
			}
			return true;
		}

		private Dictionary<IEntity, (IEntityChange, int)> changedItems = new Dictionary<IEntity, (IEntityChange, int)>();

		private Dictionary<IEntity, (IEntityChange, int)> insertedItems = new Dictionary<IEntity, (IEntityChange, int)>();

		private Dictionary<IEntity, (IEntityChange, int)> deletedItems = new Dictionary<IEntity, (IEntityChange, int)>();
	}
}
