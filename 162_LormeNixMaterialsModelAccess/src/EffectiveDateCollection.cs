/*
 * Keeps an editable, date-ordered list of effective-date handles for one cost category, built from
 * the parent provider's effective dates. The provider array it starts from serves as the baseline:
 * Rollback rebuilds the handles from it, Commit and GetChanges compare the current handles against
 * it by id, and a commit callback replaces it with the committed providers. GetChanges on one
 * collection produces removed, added and changed lists that ApplyChanges on another collection
 * applies, matching handles by date rather than id. Clear, Remove, RemoveAt and Replace drop the
 * selected handle or re-find it by id so it never points outside the list.
 */
namespace LormeNix.Materials.ModelAccess
{
	using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;

    using LormeNix.Materials.Common.Sync;
    using LormeNix.Materials.Common;
    using LormeNix.Materials.Model;
    using LormeNix.Materials.Model.BusinessInterface;

    /// <summary>
    /// Wrapper around an effective date provider to expose the domain on the MVVM interface.
    /// </summary>
    public sealed class EffectiveDateCollection : IEnumerable<EffectiveDateHandle>
	{
        #region Events

        #endregion Events

        #region Constants and Enums

        #endregion Constants and Enums

        #region Fields

        /// <summary>
        /// Baseline of persisted providers; only the constructor and OnCommitComplete assign it.
        /// </summary>
        private IEffectiveDateProvider[] _originalProviders;
        /// <summary>
        /// The null initializer never survives construction, because both constructor branches
        /// assign a list.
        /// </summary>
        private readonly List<EffectiveDateHandle> _active = null;
        private EffectiveDateHandle _selected;

        #endregion Fields

        #region Properties

        /// <summary>
        /// This is a pass-through to the underlying effective date collection when the ID hasn't been filtered.
        /// Get only.
        /// </summary>
        public EffectiveDateHandle this[int index]
        {
            get
            {
                return _active[index];
            }
        }

        /// <summary>
        /// This is a pass-through to the underlying collection.
        /// Get only.
        /// </summary>        
        public int Count
        {
            get
            {
                return _active.Count;
            }
        }

        /// <summary>
        /// Get or set the effective date most associated by the mainteainance display.
        /// </summary>
        public EffectiveDateHandle Selected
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

        #endregion Properties

        #region Constructors and Destructors

        /// <summary>
        /// Constructor intended for pure filtering when selected material is different from the parent handle so does not
        /// cause any change in data.
        /// </summary>
        /// <param name="parentProvider">Selected parent element.</param>
        public EffectiveDateCollection(ICostCategoryProvider parentProvider)
        {
			if (parentProvider != null)
			{
				_originalProviders = parentProvider.GetEffectiveDates(null).ToArray();
				// Each handle wraps one persisted provider, then the list is ordered newest date
				// first.
				_active = _originalProviders.Select((provider) => { return new EffectiveDateHandle(provider); }).ToList();
				Sort();

				// Picks the handle whose date is nearest to now in either direction; e.g. with now
				// on the 10th and dates on the 1st and 15th, the spans are 9 and 5 days, so the
				// 15th is selected. Because of the strict less-than, a tie keeps the newer date,
				// and an empty list leaves the selection null.
				EffectiveDateHandle selectedHandle = null;
				var now = DateTime.Now;
				var diffSpan = TimeSpan.MaxValue;
				foreach (var ed in _active)
				{
					TimeSpan span = ed.DateTime > now ? ed.DateTime - now : now - ed.DateTime;
					if (span < diffSpan)
					{
						diffSpan = span;
						selectedHandle = ed;
					}
				}

				_selected = selectedHandle;
			}
			else
			{
                // A null parent gives an empty baseline, so Commit and GetChanges have nothing to
                // delete or report as removed.
                _originalProviders = new IEffectiveDateProvider[0];
                _active = new List<EffectiveDateHandle>();
				_selected = null;
			}
		}

		#endregion Constructors and Destructors

		#region Methods

		/// <summary>
		/// Discards all edits by rebuilding fresh handles from the baseline; the selection is
		/// re-found by id and becomes null if the selected handle was never persisted.
		/// </summary>
		internal void Rollback()
		{
			_active.Clear();
			foreach (var prvdr in _originalProviders)
			{
				_active.Add(new EffectiveDateHandle(prvdr));
			}

			if (_selected != null)
			{
				_selected = _active.FirstOrDefault((i) => { return i.Id == _selected.Id; });
			}
		}

        internal void Commit(Transaction transaction, ICostCategoryProvider parentProvider, DataSyncInfo syncInfo)
        {
            var originalProvidersDictionary = new Dictionary<Guid, IEffectiveDateProvider>();
            foreach (var prvdr in _originalProviders)
            {
                // Dictionary.Add throws if two baseline providers share an id.
                originalProvidersDictionary.Add(prvdr.EffectiveDate.Id, prvdr);
            }

            var providers = new List<IEffectiveDateProvider>();
            foreach (var edh in _active)
            {
                // Removing each committed id from the dictionary leaves only the baseline
                // providers with no active handle, and the next loop deletes those.
                providers.Add(edh.Commit(transaction, parentProvider, syncInfo));
                originalProvidersDictionary.Remove(edh.Id);
            }

            foreach (var provider in originalProvidersDictionary.Values)
            {
                provider.Delete(transaction.Provider, provider);
                syncInfo.SetHasChanges();
            }

            // The callback swaps the baseline for these providers, so a later Rollback or
            // GetChanges compares against what was just written.
            transaction.AddCallback(OnCommitComplete, providers.ToArray());
        }

        internal void GetChanges(out List<EffectiveDate> removed, out List<EffectiveDateHandle> added, out List<ValueTuple<DateTime?, EffectiveDate, Dictionary<Guid, ValueTuple<List<Guid>, List<ProductCostHandle>, List<ValueTuple<ProductCost, List<LengthCostHandle>>>>>>> changed)
        {
            removed = new List<EffectiveDate>();
            added = new List<EffectiveDateHandle>();
            changed = new List<ValueTuple<DateTime?, EffectiveDate, Dictionary<Guid, ValueTuple<List<Guid>, List<ProductCostHandle>, List<ValueTuple<ProductCost, List<LengthCostHandle>>>>>>>();

            var originalProvidersDictionary = new Dictionary<Guid, IEffectiveDateProvider>();
            foreach (var prvdr in _originalProviders)
            {
                originalProvidersDictionary.Add(prvdr.EffectiveDate.Id, prvdr);
            }
            foreach (var edh in _active)
            {
                EffectiveDateHandle dateHandle;
                DateTime? when;
                EffectiveDate effectiveDate;
                Dictionary<Guid, ValueTuple<List<Guid>, List<ProductCostHandle>, List<ValueTuple<ProductCost, List<LengthCostHandle>>>>> lookupChangedCosts;
                // A handle with no provider returns itself and counts as added. A persisted handle
                // returns its pre-edit date, its current values and its changed costs, and lands
                // in changed even if nothing was edited.
                edh.GetChanges(out dateHandle, out when, out effectiveDate, out lookupChangedCosts);
                if (dateHandle != null)
                {
                    added.Add(dateHandle);
                }
                else
                {
                    changed.Add(new ValueTuple<DateTime?, EffectiveDate, Dictionary<Guid, ValueTuple<List<Guid>, List<ProductCostHandle>, List<ValueTuple<ProductCost, List<LengthCostHandle>>>>>>(when, effectiveDate, lookupChangedCosts));
                }
                originalProvidersDictionary.Remove(edh.Id);
            }

            // Baseline ids with no active handle are reported as removed.
            foreach (var oepd in originalProvidersDictionary.Values)
            {
                removed.Add(oepd.EffectiveDate);
            }
        }
        
        internal void ApplyChanges(BlockHandle block, IEnumerable<MaterialCategoryHandle> matCats, List<EffectiveDate> removed, List<EffectiveDateHandle> added, List<ValueTuple<DateTime?, EffectiveDate, Dictionary<Guid, ValueTuple<List<Guid>, List<ProductCostHandle>, List<ValueTuple<ProductCost, List<LengthCostHandle>>>>>>> changed)
        {            
            // Keyed by DateTime because handles created from the added list get new ids, so ids do
            // not match across collections. ToDictionary throws if two active handles share a
            // date. The lookup is built once, so dates removed below still count as present when
            // added entries are checked.
            var lookupEffDate = _active.ToDictionary((h) => { return h.DateTime; });
            foreach (var ed in removed)
            {
                if (lookupEffDate.ContainsKey(ed.DateTime))
                {
                    _active.Remove(lookupEffDate[ed.DateTime]);
                }
            }

            foreach (var edh in added)
            {
                if (!lookupEffDate.ContainsKey(edh.DateTime))  // Guard against changes already being applied (SummaryProjectHandle nesting).
                {
                    // The copy gets a fresh id and a key that combines the block id with the
                    // source key's entity id; its product costs are copied from the source handle.
                    var costCategoryKey = new CostCategoryKey(block.Id, edh.Key.EntityID);
                    var newEdh = new EffectiveDateHandle(costCategoryKey, edh, block, edh.DateTime, matCats);
                    _active.Add(newEdh);
                }
            }
            
            foreach (var c in changed)
            {
                var when = c.Item1;
                var ed = c.Item2;
                var lkup = c.Item3;
                // Only persisted handles set when, and it is their pre-edit date, so the match is
                // against the date this collection still holds.
                if (!when.HasValue)
                {
                    continue;
                }
                if (lookupEffDate.ContainsKey(when.Value))
                {
                    lookupEffDate[when.Value].ApplyChanges(ed, lkup);
                }
            }
        }

        private void OnCommitComplete(IEffectiveDateProvider[] arg)
        {
            _originalProviders = arg;
        }

        public void Sort()
        {
            // Negated compare sorts descending: the 15th comes before the 1st.
            _active.Sort((a, b) => 0 - DateTime.Compare(a.DateTime, b.DateTime));
        }
        #endregion Methods

        #region ICollection<EffectiveDateHandle> Implementation

        /// <summary>
		/// Checks supplied data is applied to this collection.
		/// </summary>
		/// <param name="date">Date being checked.</param>
		/// <returns>True if exists; otherwise False.</returns>
		public bool IsDataInUse(DateTime date)
		{
			// Exact DateTime equality, so the same day with a different time-of-day does not count
			// as in use.
			return _active.Any((mc) => { return mc.DateTime == date; });
		}

		public void Clear()
		{
			_active.Clear();
			_selected = null;
		}

        /// <summary>
        /// Appends the supplied effective date to the collection.
        /// </summary>
        /// <param name="item">Effective Date to be appended.</param>
		/// <exception cref="ArgumentException">The supplied/active Effective Date ID and date must be distinct.</exception>
        public void Add(EffectiveDateHandle item)
		{
			// Date and id must both be unique before the item is added. The list is re-sorted
			// after each add to keep newest-first order.
			if (IsDataInUse(item.DateTime))
			{
				throw new ArgumentException(String.Format("Item date {0} already exists for {1}.", item.DateTime, item.Id));
			}
			if (_active.Any((i) => { return i.Id == item.Id; }))
			{
				throw new ArgumentException(String.Format("Item id {0} already exists.", item.Id));
			}

			_active.Add(item);
			Sort();
		}

        public void AddRange(IEnumerable<EffectiveDateHandle> items)
		{
			// Stops at the first duplicate, and items added before it stay in the list.
			foreach (var item in items)
			{
				Add(item);
			}            
		}

		public void RemoveAt(int index)
		{
			// With a single item the index is never checked; the last effective date cannot be
			// removed.
			if (_active.Count == 1)
			{
				throw new ArgumentException(String.Format("Item id {0} date {1} is the only ", _active[index].Id, _active[index].DateTime)
                    + "effective date and therefore cannot be removed.");
			}

			if (_selected?.Id == _active[index].Id)
			{
				_selected = null;
			}

			_active.RemoveAt(index);
		}

	    /// <summary>
	    /// Removes the specified item from the collection.
	    /// </summary>
        /// <param name="item">Item to be removed.</param>
	    /// <exception cref="ArgumentException">Cannot remove the last effective date and must specify a valid item in the collection.</exception>
	    public bool Remove(EffectiveDateHandle item)
		{
			if (_active.Count == 1)
			{
				throw new ArgumentException(String.Format("Item id {0} name {1} is the only effective date and ", item.Id, item.DateTime)
                    + "therefore cannot be removed.");
			}
            // Matched by id, so a different instance with the same id removes the stored handle.
            var foundMatItem = _active.FirstOrDefault((i) => { return i.Id == item.Id; });
		    if (foundMatItem == null)
		    {
		        throw new ArgumentException(string.Format("Item id {0} name {1} does not exist.", item.Id, item));
		    }
            if (_active.Remove(foundMatItem))
			{
				if (_selected?.Id == foundMatItem.Id)
				{
					_selected = null;
				}
				return true;
			}
			return false;
        }

		public bool Contains(EffectiveDateHandle item)
		{
			return _active.FirstOrDefault((i) => { return i.Id == item.Id; }) != null;
		}
		#endregion

		#region IList<EffectiveDateHandle> Implementation
		public int IndexOf(EffectiveDateHandle item)
		{
			// List.IndexOf uses the handle's Equals override, which compares ids.
			return _active.IndexOf(item);
		}

        public EffectiveDateHandle Find(Guid id)
        {
            // Guid.Empty returns null without searching.
            return id != Guid.Empty ? _active.FirstOrDefault((h) => { return h.Id == id; }) : null;
        }

        public void Replace(IEnumerable<EffectiveDateHandle> effectiveDates)
		{
			_active.Clear();
			_active.AddRange(effectiveDates);
			// Selected still returns the previous handle while the lambda runs, so the selection
			// is re-found by id in the new items and is null if that id is absent. Unlike Add,
			// this neither checks for duplicates nor sorts.
			_selected = _active.FirstOrDefault((item) => { return Selected != null && item.Id == Selected.Id; });
		}
		#endregion

		#region IEnumerable<EffectiveDateHandle> Implementation
		/// <summary>
		/// Gets an enumerator of the collection.
		/// </summary>
		/// <returns></returns>
		public IEnumerator<EffectiveDateHandle> GetEnumerator()
		{
			return _active.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _active.GetEnumerator();
		}
		#endregion
	}
}
