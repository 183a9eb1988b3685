/*
 * Holds an editable list of substitution-order handles, sorted by Order, that is built from a
 * group provider's orders, and tracks one selected handle. The providers it was loaded from are
 * kept as a baseline. The reordering methods shift the Order of neighbouring handles so that the
 * moved range keeps its relative sequence, then re-sort the list. Rollback rebuilds the handles
 * from the baseline and reselects by Id. Commit runs each handle's own Commit and swaps in the
 * returned providers as the new baseline through a transaction callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
	public sealed class SubstitutionOrderCollection : IEnumerable<SubstitutionOrderHandle>
	{
		/// <summary>
		/// Baseline used by Rollback and Commit; it is replaced only by OnCommitComplete.
		/// </summary>
		private ISubstitutionOrderProvider[] _originalProviders;
		private readonly List<SubstitutionOrderHandle> _active; // Never returned to the user.
		private SubstitutionOrderHandle _selected;

		public int Count { get { return _active.Count; } }

		public SubstitutionOrderHandle this[int index] { get { return _active[index]; } }

		public SubstitutionOrderHandle Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				_selected = value;
			}
		}

		/// <summary>
		/// A null parent yields an empty collection with nothing selected; otherwise the first
		/// handle after sorting, the one with the lowest Order, becomes selected.
		/// </summary>
		public SubstitutionOrderCollection(ISubstitutionGroupProvider parentProvider)
		{
			if (parentProvider == null)
			{
				_originalProviders = new ISubstitutionOrderProvider[0];
				_active = new List<SubstitutionOrderHandle>();
				_selected = null;
				return;
			}

			List<ISubstitutionOrderProvider> providers = parentProvider.GetSubstitutionOrders(null);
			_active = providers.Select((ISubstitutionOrderProvider provider) => new SubstitutionOrderHandle(provider)).ToList();
			_originalProviders = providers.ToArray();
			Sort();
			_selected = _active.FirstOrDefault();
		}

		internal void Rollback()
		{
			// The selection is remembered by Id because every handle is replaced; if that Id is
			// absent from the rebuilt list, Selected ends up null.
			Guid idSelected = _selected?.Id ?? Guid.Empty;
			_selected = null;

			_active.Clear();

			foreach (var provider in _originalProviders)
			{
				_active.Add(new SubstitutionOrderHandle(provider));
			}

			Sort();

			if (idSelected != Guid.Empty)
			{
				_selected = _active.FirstOrDefault(i => i.Id == idSelected);
			}
		}

		internal void Commit(Transaction transaction, ISubstitutionGroupProvider parentProvider, Common.Sync.DataSyncInfo syncInfo)
		{
			Dictionary<Guid, ISubstitutionOrderProvider> substitutionOrderLookup = new Dictionary<Guid, ISubstitutionOrderProvider>();

			// Dictionary.Add throws if two baseline providers share an Id; entries still left
			// after the next loop are baseline orders with no active handle.
			foreach (ISubstitutionOrderProvider provider in _originalProviders)
			{
				substitutionOrderLookup.Add(provider.SubstitutionOrder.Id, provider);
			}

			List<ISubstitutionOrderProvider> updatedProviders = new List<ISubstitutionOrderProvider>();

			foreach (SubstitutionOrderHandle substitutionOrderHandle in _active)
			{
				updatedProviders.Add(substitutionOrderHandle.Commit(transaction, parentProvider, syncInfo));
				substitutionOrderLookup.Remove(substitutionOrderHandle.Id);
			}

			if (substitutionOrderLookup.Values.Any())
			{
				// Cannot currently delete substitution rule orders from a substitution group.
				throw new ApplicationException("Program Error: cannot delete substitution order objects.");
			}

			// The new baseline is stored only through this callback, so a Rollback before it runs
			// still restores the old providers.
			transaction.AddCallback(OnCommitComplete, updatedProviders.ToArray());
		}

		private void OnCommitComplete(ISubstitutionOrderProvider[] arg)
		{
			_originalProviders = arg;
		}

		public void Sort()
		{
			// Sorts ascending by Order; byte values widen to int, so the subtraction cannot
			// overflow.
			_active.Sort((SubstitutionOrderHandle a, SubstitutionOrderHandle b) => a.Order - b.Order);
		}

		/// <summary>
		/// Example: with orders 0,1,2,3 and the rule at 3 moved to 1, the handles at 1 and 2 become
		/// 2 and 3 and the rule becomes 1, giving 0,1,2,3 again. Each loop's range test excludes
		/// the rule itself, because its Order equals orderCurrent.
		/// </summary>
		public void SetRuleOrder(SubstitutionOrderHandle rule, byte orderNew)
		{
			byte orderCurrent = rule.Order;
			if (orderCurrent == orderNew)
			{
				return;
			}

			if (orderCurrent > orderNew) // Moving this rule higher in priority.
			{
				// The other rules from the new level up to this rule's current level become lower in priority.
				foreach (SubstitutionOrderHandle substitutionOrder in _active)
				{
					if (orderNew <= substitutionOrder.Order && substitutionOrder.Order < orderCurrent)
					{
						++substitutionOrder.OrderInternal;
					}
				}
			}
			else // Moving this rule lower in priority.
			{
				// The other rules after this rule's current level up to its new level become higher in priority.
				foreach (SubstitutionOrderHandle substitutionOrder in _active)
				{
					if (orderCurrent < substitutionOrder.Order && substitutionOrder.Order <= orderNew)
					{
						--substitutionOrder.OrderInternal;
					}
				}
			}

			rule.OrderInternal = orderNew;
			Sort();
		}

		public void MoveRuleUp(SubstitutionOrderHandle rule)
		{
			// Order 0 is the top; MoveRuleDown likewise stops at 255, the byte maximum, so its +1
			// never wraps.
			if (rule.Order == 0)
			{
				return;
			}

			byte newOrder = (byte)(rule.Order - 1);
			SetRuleOrder(rule, newOrder);
		}

		public void MoveRuleDown(SubstitutionOrderHandle rule)
		{
			if (rule.Order == 255)
			{
				return;
			}

			byte newOrder = (byte)(rule.Order + 1);
			SetRuleOrder(rule, newOrder);
		}

		/// <summary>
		/// Returns null when no handle has that Id.
		/// </summary>
		public SubstitutionOrderHandle Find(Guid id)
		{
			return _active.FirstOrDefault(s => s.Id == id);
		}

		public IEnumerator<SubstitutionOrderHandle> GetEnumerator()
		{
			return _active.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _active.GetEnumerator();
		}
	}
}
