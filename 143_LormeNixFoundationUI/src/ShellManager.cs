/*
 * Finds, counts and closes the application's shell windows by scanning Application.Current.Windows
 * for IShellView and IAssociatedShellView implementations, matched by shell name, shell id or
 * owner id. Two static collections keep state across calls: a map from shell id to Prism region
 * manager and a list of shell launchers, both exposed for callers to fill. DisposeShellResources
 * is the teardown step: it runs Cleanup on region views and their data contexts, then drops the
 * shell's region manager entry.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Utilities.Threading;
using Prism.Regions;

namespace LormeNix.Foundation.UI
{
	public static class ShellManager
	{
		/// <summary>
		/// Keyed by IShellView.ShellId; DisposeShellResources removes entries, but nothing in this
		/// class adds them.
		/// </summary>
		private static readonly IDictionary<Guid, IRegionManager> _regionManagers = new Dictionary<Guid, IRegionManager>();
		private static readonly List<ShellLauncher> _shellLaunchers = new List<ShellLauncher>();
		public static IDictionary<Guid, IRegionManager> RegionManagers
		{
			get { return _regionManagers; }
		}

		public static List<ShellLauncher> ShellLaunchers
		{
			get { return _shellLaunchers; }
		}
		
		/// <summary>
		/// Returns an active window if one matches, otherwise the first match in window order;
		/// ShellName is compared case-insensitively under the current culture, and null comes back
		/// when nothing matches or there is no Application.
		/// </summary>
		public static IShellView GetShell(string shellName)
		{
			if (Application.Current != null)
			{
				return SmartDispatcher.Invoke(() =>
				{
					IShellView lastShell = null;

					foreach (Window window in Application.Current.Windows)
					{
						if (window is IShellView shellView && shellView.ShellName.Equals(shellName, StringComparison.CurrentCultureIgnoreCase))
						{
							if (window.IsActive)
							{
								return shellView;
							}

							if (lastShell == null)
							{
								lastShell = shellView;
							}
						}
					}

					return lastShell;
				});
			}
			
			return null;
		}

		public static IShellView GetShellById(Guid shellId)
		{
			if (!shellId.Equals(Guid.Empty))
			{
				foreach (Window window in Application.Current.Windows)
				{
					if (window is IShellView shellView && shellView.ShellId == shellId)
					{
						return shellView;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Both owner id and name must match, and the name test uses ==, so unlike GetShell it is
		/// case-sensitive; Guid.Empty or a null name returns null without scanning.
		/// </summary>
		public static IAssociatedShellView GetAssociatedShellByOwnerIdAndName(Guid shellId, string shellName)
		{
			if (!shellId.Equals(Guid.Empty) && shellName != null)
			{
				foreach (Window window in Application.Current.Windows)
				{
					if (window is IAssociatedShellView shellView && shellView.AssociatedShellId == shellId && shellView.ShellName == shellName )
					{
						return shellView;
					}
				}
			}

			return null;
		}

		public static void CloseAssociatedShellsByOwnerId(Guid shellId)
		{
			if (!shellId.Equals(Guid.Empty))
			{
				foreach (Window window in Application.Current.Windows)
				{
					if (window is IAssociatedShellView shellView && shellView.AssociatedShellId == shellId)
					{
						shellView.Close();
					}
				}
			}
		}

		/// <summary>
		/// Guid.Empty returns 0 without scanning.
		/// </summary>
		public static int GetAssociatedShellCountByOwnerId(Guid shellId)
		{
			int count = 0;

			if (!shellId.Equals(Guid.Empty))
			{
				foreach (Window window in Application.Current.Windows)
				{
					if (window is IAssociatedShellView shellView && shellView.AssociatedShellId == shellId)
					{
						count++;
					}
				}
			}

			return count;
        }



		/// <summary>
		///     Method to clean up resources on any shell using ICleanupable
		/// </summary>
		/// <param name="window">UI window object.</param>
		public static void DisposeShellResources(Window window)
		{
			IRegionManager manager = RegionManager.GetRegionManager(window);
			if (manager != null)
			{
				foreach (IRegion region in manager.Regions)
				{
					// Each view is read as a FrameworkElement so that both the view and its
					// DataContext can be offered to Cleanup, which skips whichever does not
					// implement ICleanupable.
					foreach (FrameworkElement item in region.Views)
					{
						Cleanup(item as ICleanupable);
						Cleanup(item.DataContext as ICleanupable);
					}
				}
			}
			IShellView shell = window as IShellView;
			if (shell != null)
			{
				// Only windows that are IShellView have a map entry to drop.
				RegionManagers.Remove(shell.ShellId);
			}
		}
		
		private static void Cleanup(ICleanupable cleanupable)
		{
			if (cleanupable != null)
			{
				cleanupable.Cleanup();
			}
		}
	}
}
