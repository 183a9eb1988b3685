/*
 * Groups configuration block items into one ObservableCollection per block id, creating an empty
 * collection the first time any id is looked up. Add files an item under its ConfigurationBlockId
 * through that same lookup, while Remove checks for an existing collection first so that removing
 * never creates one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LormeNix.Common.Collections
{
    public sealed class GenericBlockDictionary<TBlockItem>
        where TBlockItem : IConfigurationBlockItem
    {
        #region Fields

        Dictionary<Guid, ObservableCollection<TBlockItem>> _blockItems;

        #endregion

        #region Constructors

		public GenericBlockDictionary()
		{
			_blockItems = new Dictionary<Guid, ObservableCollection<TBlockItem>>();
		}

		#endregion

        #region Public Subroutines And Functions

        public ObservableCollection<TBlockItem> this[IConfigurationBlock block]
		{
			get
			{
				if (block == null)
				{
					// The message text is passed as the parameter-name argument of
					// ArgumentNullException.
					throw new ArgumentNullException("Indexer parameter object cannot be null");
				}
				return this[block.Id];
			}
		}

        public ObservableCollection<TBlockItem> this[Guid blockId]
		{
			get
			{
				// The check-and-add step and the read below are locked; Remove checks the
				// dictionary under the same lock.
				lock (this)
				{
					if (!_blockItems.ContainsKey(blockId))
					{
						_blockItems.Add(blockId, new ObservableCollection<TBlockItem>());
					}
					return _blockItems[blockId];
				}
			}
		}

		public void Add(TBlockItem item)
		{
			// Only the lookup is locked; the collection's own Add runs after the lock is released.
			this[item.ConfigurationBlockId].Add(item);
		}

		public void Remove(TBlockItem item)
		{
			lock (this)
			{
				if (!_blockItems.ContainsKey(item.ConfigurationBlockId))
				{
					return;
				}
				// Locks are reentrant for the same thread, so the indexer's inner lock on this
				// object does not block here.
				this[item.ConfigurationBlockId].Remove(item);
			}
		}

        public Dictionary<Guid, ObservableCollection<TBlockItem>> AllItems
		{
			get
			{
				// Returns the live dictionary itself, read without the lock.
				return this._blockItems;
			}
		}

        #endregion
    }
}
