using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Logic {
	internal static class RemotableUtilities {
		/// <summary>
		/// Adds the item only if no equal entry exists. Entries whose comparison throws
		/// RemotingException are pruned during the scan. Iterating backwards keeps indexes valid
		/// after RemoveAt.
		/// </summary>
		public static void Register<T>(T item, IList<T> items) where T : ILifetimeSponsor {
			if (item == null) {
				throw new ArgumentNullException("item");
			}
			if (items == null) {
				throw new ArgumentNullException("items");
			}

			for (var index = items.Count - 1; index >= 0; index--) {
				try {
					if (item.Equals(items[index])) {
						return;
					}
				} catch (RemotingException) {
					items.RemoveAt(index);
				}
			}

			// The item is listed only after Register succeeds, so a remoting failure leaves the
			// list unchanged.
			try {
				item.Register();
				items.Add(item);
			} catch (RemotingException) {
				// This is expected when there's a remoting exception like when you're trying to process things during a shutdown
			}
		}

		/// <summary>
		/// Unregisters and removes only the last equal entry. Dead entries met before it are
		/// pruned.
		/// </summary>
		public static void Unregister<T>(T item, List<T> items) where T : ILifetimeSponsor {
			if (item == null) {
				throw new ArgumentNullException("item");
			}
			if (items == null) {
				throw new ArgumentNullException("items");
			}

			for (var index = items.Count - 1; index >= 0; index--) {
				try {
					if (item.Equals(items[index])) {
						item.Unregister();
						items.RemoveAt(index);
						break;
					}
				} catch (RemotingException) {
					items.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// The list is replaced with a new empty instance, so other references to the old list
		/// still hold the items.
		/// </summary>
		public static void Unregister<TItem, TList>(ref TList items, Action<TItem> action = null)
			where TItem : ILifetimeSponsor
			where TList : IList<TItem>, new() {
			if (items == null) {
				throw new ArgumentNullException("items");
			}

			foreach (var item in items) {
				try {
					if (null != action) {
						action.Invoke(item);
					}
					item.Unregister();
				} catch (RemotingException) {
					// This is expected when there's a remoting exception like when you're trying to process things during a shutdown
				}
			}

			items = new TList();
		}

		/// <summary>
		/// Keeps only items whose action finished without RemotingException. Any other exception
		/// propagates and leaves items unchanged.
		/// </summary>
		public static void With<TItem, TList>(ref TList items, Action<TItem> action)
			where TItem : ILifetimeSponsor
			where TList : IList<TItem>, new() {
			if (items == null) {
				throw new ArgumentNullException("items");
			}

			var newItems = new TList();
			foreach (var item in items) {
				try {
					action(item);
					newItems.Add(item);
				} catch (RemotingException) {
					// This is expected when there's a remoting exception like when you're trying to process things during a shutdown
				}
			}

			items = newItems;
		}
	}
}
