/*
 * Records pending changes to material costs as one net action per cost id, folding any run of add,
 * replace and remove calls into a single entry. Each CostSetAction holds an action kind, the cost
 * as first seen and the latest updated cost. Add, Remove and Replace rewrite an entry based on
 * what is already stored for that id. Enumerating yields the net actions, and
 * ClearCostsForEffectiveDate or Clear drop entries that are no longer wanted.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SqlTypes;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;


namespace LormeNix.MaterialManagement.BusinessEntities
{
	internal class CostChangeSets : IEnumerable<CostChangeSets.CostSetAction>
	{
		#region CostSetAction class
		/// <summary>
		/// Immutable record of one net change. Callers build a new one rather than edit it, and
		/// each rewrite carries the earlier OriginalCost forward.
		/// </summary>
		internal class CostSetAction
		{
			private readonly NotifyCollectionChangedAction _action;
			private readonly MaterialCost _originalCost;
			private readonly MaterialCost _updatedCost;

			public NotifyCollectionChangedAction Action
			{
				get { return _action; }
			}

			public Guid Id
			{
				// Add entries have no original, so the id falls back to the updated cost; at least
				// one of the two costs must be non-null.
				get { return _originalCost != null ? _originalCost.Id : _updatedCost.Id; }
			}

			public MaterialCost OriginalCost
			{
				get { return _originalCost; }
			}

			public MaterialCost UpdatedCost
			{
				get { return _updatedCost; }
			}

			public CostSetAction(NotifyCollectionChangedAction action, MaterialCost originalCost, MaterialCost updatedCost)
			{
				_action = action;
				_originalCost = originalCost;
				_updatedCost = updatedCost;
			}
		}
		#endregion

		/// <summary>
		/// Keyed by cost id, so it holds at most one net action per cost.
		/// </summary>
		private Dictionary<Guid, CostSetAction> _updates;

		public int Count
		{
			get { return _updates.Count; }
		}

		public CostChangeSets()
		{
			_updates = new Dictionary<Guid, CostSetAction>();
		}

		public void Add(MaterialCost updatedCost)
		{
			if(updatedCost == null)
			{
				throw new ArgumentNullException("updatedCost");
			}

			CostSetAction costSetAction;
			// The cost is already tracked, so merge with the pending action instead of adding a
			// second entry.
			if(_updates.TryGetValue(updatedCost.Id, out costSetAction))
			{
				// Re-adding a cost that was removed or replaced becomes a replace of the first
				// original by the new cost.
				if(costSetAction.Action == NotifyCollectionChangedAction.Remove || costSetAction.Action == NotifyCollectionChangedAction.Replace)
				{
					costSetAction = new CostSetAction(NotifyCollectionChangedAction.Replace, costSetAction.OriginalCost, updatedCost);
				}
				else if(costSetAction.Action == NotifyCollectionChangedAction.Add)
				{
					// A cost still pending as new stays an add, now carrying the latest values.
					costSetAction = new CostSetAction(NotifyCollectionChangedAction.Add, null, updatedCost);
				}
				else
				{
					throw new NotImplementedException("Why is there an existing set action other than add, replace or remove?");
				}

				_updates[updatedCost.Id] = costSetAction;
			}
			else
			{
				costSetAction = new CostSetAction(NotifyCollectionChangedAction.Add, null, updatedCost);
				_updates.Add(updatedCost.Id, costSetAction);
			}
		}

		public void Remove(MaterialCost originalCost)
		{
			if(originalCost == null)
			{
				throw new ArgumentNullException("originalCost");
			}

			CostSetAction costSetAction;
			if(_updates.TryGetValue(originalCost.Id, out costSetAction))
			{
				// A cost added and then removed in the same set nets to no change, so its entry is
				// dropped. For example, Add(a) then Remove(a) leaves Count at 0.
				if(costSetAction.Action == NotifyCollectionChangedAction.Add)
				{
					_updates.Remove(originalCost.Id);
				}
				else if(costSetAction.Action == NotifyCollectionChangedAction.Replace)
				{
					// A replaced stored cost now becomes a delete; the entry keeps the first
					// original.
					costSetAction = new CostSetAction(NotifyCollectionChangedAction.Remove, costSetAction.OriginalCost, null);
					_updates[originalCost.Id] = costSetAction;
				}
				else if(costSetAction.Action != NotifyCollectionChangedAction.Remove)
				{
					throw new NotImplementedException("Why is there an existing set action other than add, replace or remove?");
				}
			}
			else
			{
				costSetAction = new CostSetAction(NotifyCollectionChangedAction.Remove, originalCost, null);
				_updates.Add(originalCost.Id, costSetAction);
			}
		}

		/// <summary>
		/// Null arguments reduce to the simple cases: no original means an add, no update means a
		/// remove, and both null does nothing. Otherwise the entry is keyed by the original's id.
		/// </summary>
		public void Replace(MaterialCost originalCost, MaterialCost updatedCost, string propertyName)
		{
			if(originalCost == null)
			{
				if(updatedCost == null)
				{
					return;
				}

				Add(updatedCost);
			}
			else if(updatedCost == null)
			{
				Remove(originalCost);
			}
			else
			{
				CostSetAction costSetAction;
				if(_updates.TryGetValue(originalCost.Id, out costSetAction))
				{
					if(costSetAction.Action == NotifyCollectionChangedAction.Add)
					{
						// The pending added cost is updated in place with the named property from
						// updatedCost. The entry keeps its Add action and its own cost object.
						costSetAction.UpdatedCost.SetCostingProperty(updatedCost, propertyName);
					}
					else if(costSetAction.Action == NotifyCollectionChangedAction.Replace)
					{
						// The first original is kept, so the net change still compares against the
						// values as first seen.
						costSetAction = new CostSetAction(NotifyCollectionChangedAction.Replace, costSetAction.OriginalCost, updatedCost);
					}
					else if(costSetAction.Action == NotifyCollectionChangedAction.Remove)
					{
						costSetAction = new CostSetAction(NotifyCollectionChangedAction.Replace, costSetAction.OriginalCost, updatedCost);
					}
					else
					{
						throw new NotImplementedException("Why is there an existing set action other than add, replace or remove?");
					}

					_updates[originalCost.Id] = costSetAction;
				}
				else
				{
					costSetAction = new CostSetAction(NotifyCollectionChangedAction.Replace, originalCost, updatedCost);
					_updates.Add(originalCost.Id, costSetAction);
				}
			}
		}

		public void ClearCostsForEffectiveDate(CostEffectiveDate date)
		{
			// Keys are collected first because removing from a Dictionary while enumerating it
			// throws InvalidOperationException. An entry matches when either of its costs belongs
			// to the date; date must not be null.
			List<Guid> itemsToRemove = new List<Guid>();
			foreach(KeyValuePair<Guid, CostSetAction> update in _updates)
			{
				if(
					(update.Value.OriginalCost != null && update.Value.OriginalCost.CostEffectiveDateId == date.Id) ||
					(update.Value.UpdatedCost != null && update.Value.UpdatedCost.CostEffectiveDateId == date.Id))
				{
					itemsToRemove.Add(update.Key);
				}
			}

			foreach(Guid id in itemsToRemove)
			{
				_updates.Remove(id);
			}
		}

		public void Clear()
		{
			_updates.Clear();
		}

		/// <summary>
		/// Yields the net actions in Dictionary order, which is not the order in which the changes
		/// were made.
		/// </summary>
		public IEnumerator<CostSetAction> GetEnumerator()
		{
			return _updates.Values.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
