using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Materials.Common;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;
using LormeNix.Materials.Model.BusinessInterface;

namespace LormeNix.Materials.ModelAccess
{
	/// <summary>
	/// A collection of length cost handles.
	/// </summary>
	public sealed class LengthCostCollection : HandleCollection<LengthCostHandle, ILengthCostProvider>
	{
        #region Fields

        /// <summary>
        /// Once true, InitializeLengths leaves the list unchanged, so defaults never overwrite user
        /// edits.
        /// </summary>
        private bool _areStockLengthsUserModified;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets an indication whether the stock lengths have or have not been user modified.
        /// </summary>
        /// /// <remarks>
        /// This is placed here to avoid overwriting user changes.
        /// Use this flag to prevent those changes from being overwritten by re-initialization.
        /// Initialization for these collections is required by the ModelAccess layer to support the UX.
        /// Note that the stock length flag is reset when the collection is loaded trading off this
        /// flags value vs. the initialized/default values. Default should win in all cases.
        /// </remarks>
        public bool AreStockLengthsUserModified
        {
            get
            {
                return _areStockLengthsUserModified;
            }
        }

        #endregion Properties

        #region Constructors and Destructors

        public LengthCostCollection()
		{
		}

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="source"></param>
        public LengthCostCollection(LengthCostCollection source)
        {
            lock (Lock)
            {
                foreach (var handle in source)
                {
                    // Each handle is copied, so edits to the copy do not reach the source
                    // collection.
                    DoAdd(new LengthCostHandle(handle));
                }

                // Copied after the loop, because DoAdd sets the flag to true for every item.
                _areStockLengthsUserModified = source._areStockLengthsUserModified;
            }
		}

		public LengthCostCollection(IProductCostProvider parentProvider)
		{
			if (parentProvider != null)
			{
				InitializeProviders(parentProvider.GetLengthCosts(null));
			}
		}

		internal LengthCostCollection(IEnumerable<ILengthCostProvider> lengthCostProvider)
		{
			this.InitializeProviders(lengthCostProvider);
        }

        #endregion Constructors and Destructors

        #region Methods

        internal void Commit(Transaction transaction, IProductCostProvider parentProvider, DataSyncInfo syncInfo)
        {
            List<ILengthCostProvider> deleteProviders;
            lock (Lock)
            {
                var ids = new HashSet<Guid>(ActiveList.Select(lch => lch.Id));                
                // Found under the lock and deleted outside it, so store calls never hold the
                // collection lock.
                deleteProviders = OriginalProviders.Where(lcp => !ids.Contains(lcp.LengthCost.Id)).ToList();
            }
            foreach (var prvdr in deleteProviders)
            {
                prvdr.Delete(transaction.Provider, prvdr);
                syncInfo.SetHasChanges();
            }

            var providers = new List<ILengthCostProvider>();
            foreach (var lch in this)
            {
                providers.Add(lch.Commit(transaction, parentProvider, syncInfo));
            }

            transaction.AddCallback(OnCommitComplete, providers.ToArray());
        }

        internal List<LengthCostHandle> GetChanges()
        {
            lock (Lock)
            {
                // If any length changed, the whole list is returned so the receiver can replace
                // its own; null means nothing changed.
                if (this.Any((lc) => { return lc.Altered; }) || AreStockLengthsUserModified)
                {
                    return ActiveList.ToList();
                }
            }
            return null;
        }

        internal void ApplyChanges(List<LengthCostHandle> lengthCostHandles)
	    {
	        lock (Lock)
	        {
	            // The receiver's list is replaced in full with copies, and the user-modified flag
	            // is not changed here.
	            ActiveList.Clear();
	            foreach (var h in lengthCostHandles)
	            {
	                ActiveList.Add(new LengthCostHandle(h));
	            }
	        }
	    }

        /// <summary>
        /// Adds a length cost to the collection.
        /// </summary>
        /// <param name="costToAdd">Item to be added.</param>
        /// <remarks>
        /// User must have made some adjustment that needs propgating to summary project level.
        /// 
        /// Note that this also indicates that the user has made some modification as well.
        /// </remarks>
        public void AddCost(LengthCostHandle costToAdd)
		{
            // An entry of the same length already present makes the add a no-op, and the flag
            // stays unchanged.
            foreach (var l in this)
            {
                if (l.IsSameLength(costToAdd))
                {
                    return;
                }
            }

		    lock (Lock)
		    {
                ActiveList.Add(costToAdd);
                _areStockLengthsUserModified = true;
                // Kept in order by ascending stock length, then usage, which
                // FindNearestStockLengthCost depends on.
                ActiveList.Sort((a, b) =>
                {
				    var diff = a.StockLength - b.StockLength;
				    if (diff != 0)
					    return Math.Sign(diff);

				    return (int)a.Usage - (int)b.Usage;
			    });
		    }
		}

        /// <summary>
        /// Removes the length specific cost from the collection.
        /// </summary>
        /// <param name="stockLength">The length to remove.</param>
        /// <param name="usage">The prefered usage to remove.</param>
        /// <remarks>
        /// User must have made some adjustment that needs propgating to summary project level.
        /// 
        /// Note that this also indicates that the user has made some modification as well.
        /// </remarks>
        public void RemoveCost(float stockLength, StockLengthUsageTypes usage)
		{
            // These two lengths are never removed by this method.
            if (stockLength == 0f || stockLength == 999999f)
            {
                return;
            }

            // Exact float equality is used, so the length must match the stored value exactly.
            var removeItems = this.Where(lc => lc.StockLength == stockLength && lc.Usage == usage).ToList();
		    lock (Lock)
		    {
		        foreach (var item in removeItems)
		        {
		            ActiveList.Remove(item);
		            _areStockLengthsUserModified = true;
		        }
		    }
		}

        protected override LengthCostHandle CreateItem(ILengthCostProvider provider)
        {
            return new LengthCostHandle(provider);
        }

        /// <summary>
        /// Loads a costing collection with the default stock lengths and random and stock.
        /// </summary>
        /// <param name="startLength">First length to load.</param>
        /// <param name="endLength">End length to load.</param>
        /// <param name="incrementLength">The increment to by.</param>
        /// <param name="defaultBasedUnitType">Unit associated with the values above.</param>
        /// <remarks>
        /// This is placed here to avoid overwriting user changes.
        /// 
        /// Use this flag to prevent those changes from being overwritten by re-initialization.
        /// Initialization for these collections is required by the ModelAccess layer to support the UX.
        /// Note that the stock length flag is reset when the collection is loaded trading off this
        /// flags value vs. the initialized/default values. Defaults should win in all cases.
        /// 
        /// A zero increment is skipped to prevent a division by zero exception (not technically needed).
        /// </remarks>
        internal void InitializeLengths(int startLength, int endLength, int incrementLength, CostingUnitBaseType defaultBasedUnitType)
        {
            if (_areStockLengthsUserModified)
            {
                return;
            }

            // The modified imperial type uses the plain imperial type for the random and
            // over-length entries, while regular lengths keep the original type.
            var what = defaultBasedUnitType;
            if (what == CostingUnitBaseType.ImperialModified)
            {
                what = CostingUnitBaseType.Imperial;
            }

            var random = FindRandomLengthCost() == null;
            var over = FindOverLengthCost() == null;

		    lock (Lock)
		    {
                // The count has the random and over-length entries taken off, leaving only the
                // regular stock lengths already present.
                var count = ActiveList.Count;  // Initial size.
                if (random)
                {
                    ActiveList.Add(new LengthCostHandle(LengthCostHandle.RandomLengthFlag, StockLengthUsageTypes.Regular,
                        what, false));
                }
                else
                {
                    count--;
                }

                if (over)
                {
                    ActiveList.Add(new LengthCostHandle(LengthCostHandle.OverLengthFlag, StockLengthUsageTypes.Regular, what,
                        false));
                }
                else
                {
                    count--;
                }

                // We know that if there's at least one stock length, there is actually quite a few more already present, so do not need them.
                if ((!random && !over) || count > 0)
                {
                    return;
                }

                // A zero or negative step would never end the loop, so no lengths are generated.
                // Example: 8, 20, 2 gives 8, 10, ..., 20.
                if (incrementLength > 0)
                {
                    for (int pos = startLength; pos <= endLength; pos += incrementLength)
                    {
                        var lch = new LengthCostHandle(pos, defaultBasedUnitType);
                        ActiveList.Add(lch);
                    }
                }
            }
            return;
        }

        internal LengthCostHandle FindRandomLengthCost()
        {
            lock (Lock)
		    {
		        return ActiveList.FirstOrDefault((c) => { return c.IsRandomLength; } );
		    }
        }

        internal LengthCostHandle FindOverLengthCost()
        {
		    lock (Lock)
		    {
		        return ActiveList.FirstOrDefault((c) => { return c.IsOverLength; } );
		    }
        }

        internal LengthCostHandle FindNearestStockLengthCost(float length)
        {
		    lock (Lock)
		    {
                // Returns the first stocked costing entry at least as long as asked, which is the
                // shortest only while the list is sorted by length; otherwise the over-length
                // entry is used.
                var result = ActiveList.FirstOrDefault((a) => { return a.IsStocked && a.IsUsedForCosting && a.StockLength >= length; });
                return result ?? FindOverLengthCost();
            }
        }

        protected override void DoAdd(LengthCostHandle item)
        {
            base.DoAdd(item);
            // Every add through the base class marks the list user modified, including the copies
            // made by the copy constructor.
            _areStockLengthsUserModified = true;
        }

    	protected override bool DoRemove(LengthCostHandle item)
        {
            // Random and over-length entries can never be removed this way.
            if (item.IsOverLength || item.IsRandomLength)
            {
                return false;
            }

            var removed = base.DoRemove(item);
            if (removed)
            {
                _areStockLengthsUserModified = true;
            }
            return removed;
        }

        #endregion Methods
    }
}
