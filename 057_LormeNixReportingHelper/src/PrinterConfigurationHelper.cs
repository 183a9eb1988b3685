using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Printing;
using System.Printing.Interop;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace LormeNix.Reporting.Helper
{
	/// <summary>
	/// Helper class to assist Windows plateform instance to provide printer configuration
	/// </summary>
	public static class PrinterConfigurationHelper
	{
		#region Private Fields

		/// <summary> Platform constants and other defanitions used to get windows shell printer icons and displayed properties dialog </summary>

		// Flags to request the icon and display name of an item given by its item id list
		private const uint _shellGetFileInfoFlags = NativeMethods.SHGFI_ICON | NativeMethods.SHGFI_DISPLAYNAME | NativeMethods.SHGFI_PIDL;

		// The chars used to separate network machine/printer names
		private static readonly char[] _pathSeparatorChars = [Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar];

		// For each printer name, the index of the icon to be used from system icons list
		private static Dictionary<string, int>? _printerNameToIconMap;

		// Collection of icons for printers used by this report designer host (for refresh and locality reference)
		private static Dictionary<int, BitmapSource>? _iconBitmapCache;

		// Collection of icons for printers (by index) that have been cached
		private static HashSet<int>? _cachedIconIndices;

		#endregion Private Fields

		#region Public Events

		// Move notification of need to refresh cache of printer icon bitmaps up here
		public static event Action? IconCacheRefreshed;

		#endregion Public Events

		#region Private Properties

		/// <summary> Whether the printer icon cache has been initialised </summary>
		private static bool Initialised
		{
			// The cache counts as initialised once the name map exists, even if it is empty, so a
			// machine with no printers still triggers only one automatic refresh from
			// GetPrinterIcon.
			get => _printerNameToIconMap is not null;
		}

		/// <summary> Collection containing printer name => shell icons index </summary>
		private static Dictionary<string, int> PrinterNameToIconMap
		{
			get
			{
				_printerNameToIconMap ??= [];

				return _printerNameToIconMap;
			}
		}

		/// <summary> Collection containing shell icons index => printer icon bitmap </summary>
		private static Dictionary<int, BitmapSource> IconBitmapCache
		{
			get
			{
				_iconBitmapCache ??= [];

				return _iconBitmapCache;
			}
		}

		/// <summary> Collection containing shell icons index to have printer icon bitmaps </summary>
		private static HashSet<int> CachedIconIndices
		{
			get
			{
				_cachedIconIndices ??= [];

				return _cachedIconIndices;
			}
		}
		#endregion Private Properties

		#region Salient Public Methods

		/// <summary>
		/// Given a printer name, return the appropriate icon to be used when displaying that printer
		/// </summary>
		/// <param name="printerName">The printer that icon represents</param>
		public static BitmapSource? GetPrinterIcon(string printerName)
		{
			// If this hasn't been initialised yet then initialise it
			if (!Initialised)
			{
				// Later refreshes happen only when a caller invokes RefreshCache directly; after
				// the first call the map is never rebuilt here.
				RefreshCache();
			}

			// Default to null if no icon is found
			BitmapSource? returnIcon = null;

			// Get icon by index and return it if that index is valid
			if (TryGetIconIndex(printerName, out int iconIndex) && IconBitmapCache.TryGetValue(iconIndex, out BitmapSource? iconBitmap))
			{
				returnIcon = iconBitmap;
			}

			// Null means either no printer matched the name or the icon for its index could not be
			// extracted from the system image list.
			return returnIcon;
		}

		/// <summary>
		/// If any of the icons representing printers have changed, retrieve the new
		/// icons and cache them
		/// </summary>
		public static void RefreshCache()
		{
			// Reload printer icons cache and proceed if any icons have changed
			if (RefreshPrinterNameToIconMap(out HashSet<int>? referencedIconIndices))
			{
				// Keep only the icons that are not cached yet
				referencedIconIndices.ExceptWith(CachedIconIndices);

				// Get system icons & store as WPF bitmaps
				if (referencedIconIndices.Count > 0)
				{
					// Only indices not yet converted are extracted, so a printer that switches to
					// an icon already seen costs no new bitmap work.
					GetSystemIcons(referencedIconIndices);
				}

				// Fire event that an icon changed and cache will require reloading
				IconCacheRefreshed?.Invoke();
			}
		}

		/// <summary>
		/// Reveal existing printer dialogs given a <paramref name="printQueue"/>
		/// </summary>
		/// <remarks>
		/// Performs DocumentProperties on printQueue.FullName.  For more information see
		/// http://msdn2.microsoft.com/en-us/library/ms685717.aspx.
		/// </remarks>
		/// <param name="window">The owner window to parent this dialog</param>
		/// <param name="printQueue">The print queue to get printer settings for</param>
		/// <param name="printTicket">The current print ticket</param>
		/// <param name="newPrintTicket">
		/// When this function returns, contains a newly configured printTicket.
		/// </param>
		/// <returns>
		/// True if DocumentProperties succeeds, false if it fails.  When this function returns,
		/// contains a newly configured printTicket.
		/// </returns>
		public static bool EditPrinterSpecificProperties(Window window, PrintQueue printQueue, PrintTicket printTicket, out PrintTicket? newPrintTicket)
		{
			// The handle is zero if the window has not been shown yet, and the dialog then opens
			// without an owner.
			IntPtr windowHandle = new WindowInteropHelper(window).Handle;
			newPrintTicket = null;

			using PrintTicketConverter printTicketConverter = new(printQueue.FullName, printQueue.ClientPrintSchemaVersion);
			// The ticket is converted to a DEVMODE buffer because DocumentProperties works only on
			// that native structure.
			byte[] currentDevMode = printTicketConverter.ConvertPrintTicketToDevMode(printTicket, BaseDevModeType.UserDefault);

			using Handle<byte[]> handle = new(currentDevMode);
			// The same pinned buffer is passed as input and output, so on OK the driver overwrites
			// currentDevMode in place with the user's choices.
			if (NativeMethods.DocumentProperties(
				windowHandle,
				IntPtr.Zero,
				printQueue.FullName,
				handle.Pointer,
				handle.Pointer,
				NativeMethods.DM_IN_PROMPT | NativeMethods.DM_IN_BUFFER | NativeMethods.DM_OUT_BUFFER) is NativeMethods.IDOK)
			{
				// currentDevMode now holds the edited settings, not the originals, which is why it
				// is converted back here.
				newPrintTicket = printTicketConverter.ConvertDevModeToPrintTicket(currentDevMode);
				return newPrintTicket is not null;
			}

			// Cancel or any other dialog result leaves newPrintTicket null and the caller's ticket
			// untouched.
			return false;
		}
		#endregion Salient Public Methods
		#region Private Indexing Methods

		/// <summary>
		/// Look up the index of the icon to be used in the provided printer name
		/// </summary>
		/// <remarks>
		/// The icon displayed for a UNC path will not always be the same as printer name
		/// Therefore, we find the printer icon based upon matching 'machine' and 'printer'
		/// in the UNC paths
		/// </remarks>
		/// <param name="printerName">The printer to find icon of</param>
		/// <param name="iconIndex">
		/// When this function returns, set to the index of the corresponding icon if one is found
		/// </param>
		private static bool TryGetIconIndex(string printerName, out int iconIndex)
		{
			// Need to find icon index by comparing what printer names 'mean' rather than exactly matching names
			if (ShellHelper.IsUNCNetworkPath(printerName))
			{
				// Splitting "\\server\printer" with empty entries removed gives exactly two parts;
				// names with extra path segments fall through to the exact lookup.
				string[] printerNameParts = printerName.Split(_pathSeparatorChars, StringSplitOptions.RemoveEmptyEntries);
				if (printerNameParts.Length is 2)
				{
					string machine = printerNameParts[0];
					string printer = printerNameParts[1];

					// For network printers, look for a listed printer name holding both machine and printer
					foreach (KeyValuePair<string, int> namePair in PrinterNameToIconMap)
					{
						// This is a substring test, so the first map entry holding both strings
						// wins; dictionary order decides between printers whose names overlap,
						// such as "Lab" and "Lab2".
						if (namePair.Key.Contains(machine) && namePair.Key.Contains(printer))
						{
							iconIndex = namePair.Value;
							return true;
						}
					}
				}
			}

			// Otherwise look up the exact printer name
			return PrinterNameToIconMap.TryGetValue(printerName, out iconIndex);
		}

		/// <summary>
		/// Load the printer paths and icon handles
		/// </summary>
		/// <returns><c>true</c> if any of the printers are using different icons, <c>false</c> otherwise</returns>
		private static bool RefreshPrinterNameToIconMap(out HashSet<int> referencedIconIndices)
		{
			// Flag to return indicating whether mapping hase changed at all (e.g. new printer icons encountered)
			bool hasChanged = false;

			// Keep track of any icons still being referenced by printers
			referencedIconIndices = [];

			// Retrieve the printers folder and proceed if that is okay
			if (TryGetPrintersFolder(out NativeMethods.IShellFolder? printersFolder, out byte[]? printersFolderIDListBytes))
			{
				// Get the item id lists of the non-folder items (the printers)
				List<byte[]> childIdLists = GetChildIdLists(printersFolder, NativeMethods.SHCONTF_NONFOLDERS);

				// Iterate over each child list
				foreach (byte[] childIdList in childIdLists)
				{
					// Create the full path (from desktop menu) for that item
					byte[]? fullMenuPath = CreateAbsoluteIdList(printersFolderIDListBytes, childIdList);

					// Retrieve file info and proceed if that is okay (success codes are all non-zero)
					if (fullMenuPath is not null && TryGetFileInfo(fullMenuPath, _shellGetFileInfoFlags, out NativeMethods.SHFILEINFO fileInfo))
					{
						// Update the map of printer names to icon indices in shared storage
						hasChanged |= UpdatePrinterIconMapping(fileInfo.szDisplayName, fileInfo.iIcon);

						// Add icon to set of those referenced by printers
						referencedIconIndices.Add(fileInfo.iIcon);

						// Notice the need to free up the handle of the printer icon to avoid leak
						DestroyIcon(ref fileInfo.hIcon);
					}
				}

				// Release IShellFolder handle
				ReleaseShellFolder(ref printersFolder);
			}

			// Return whether any changes were noted during mapping process
			return hasChanged;
		}

		/// <summary>
		/// Get the printers shell folder for the current context
		/// </summary>
		/// <param name="printersFolder">The printers shell folder</param>
		/// <param name="printersFolderIdl">The absolute pidl of the printers folder</param>
		private static bool TryGetPrintersFolder(out NativeMethods.IShellFolder? printersFolder, out byte[]? printersFolderIdl)
		{
			// Work on a local copy rather than passing out reference while still using it
			NativeMethods.IShellFolder? desktopFolder = null;

			// Set default output for branching cases
			printersFolder = null;
			// Both outputs are set before the try so every early return and catch leaves them null
			// rather than unassigned.
			printersFolderIdl = null;

			// Use try/catch/finally to safely handle inner code and still release IShellFolder instance
			try
			{
				// Result of binding to the printers folder (failure until bound)
				int result = -1;

				// Get the desktop folder and the printers folder id list and proceed if that was okay
				if (IsOk(NativeMethods.SHGetDesktopFolder(ref desktopFolder)) && desktopFolder is not null && IsOk(NativeMethods.SHGetKnownFolderIDList(NativeMethods.KnownFolderId_PrintersFolder, 0, IntPtr.Zero, out IntPtr tempIdListPointer)) && !IsNullPointer(tempIdListPointer))
				{
					// Convert the file id list to bytes and check success
					printersFolderIdl = PointerToItemIdList(tempIdListPointer);

					// On error, immediately stop & return failure status
					if (printersFolderIdl is null)
					{
						// The desktop folder is still released by the finally block on this early
						// return.
						return false;
					}

					// Handle temporary storage of bytes as pointer, then get handle of object
					using (var handle = new Handle<byte[]>(printersFolderIdl))
					{
						// Get handle of actual folder
						result = desktopFolder.BindToObject(handle.Pointer, 0, NativeMethods.CLSID_IShellFolder, out printersFolder);
					}
				}

				// Return result (also need other outputs set at this point as well)
				return IsOk(result) && printersFolder is not null;
			}
			catch (Exception ex)
			{
				// Log the exception encountered while trying to populate cache
				ExceptionHelper.Instance.ProcessException(ex);

				// Return failure status by default
				return false;
			}
			finally
			{
				// Release the handle to desktop folder to prevent local object leak
				ReleaseShellFolder(ref desktopFolder);
			}
		}

		/// <summary>
		/// Get the child IDLs (item id lists) using enumeration of the given shell folder instance
		/// </summary>
		/// <param name="shellFolder">Shell folder instance (item parent) to get child IDLs for</param>
		/// <param name="flags">Configure the kind of child items to being returned</param>
		private static List<byte[]> GetChildIdLists(NativeMethods.IShellFolder shellFolder, uint flags)
		{
			// IDL list for use & by reference (don't return null; more safely return an empty list)
			List<byte[]> childIdLists = [];

			// Use try/catch/finally to safely handle inner code and still release IEnumIDList
			NativeMethods.IEnumIDList? enumIds = null;
			// Next returns S_FALSE at the end of the list, which IsOk treats as failure, ending
			// the loop; the null check below guards the same end.
			try
			{
				// Enumerate the child items of the shell folder
				if (IsOk(shellFolder.EnumObjects(0, flags, out enumIds)) && enumIds is not null)
				{
					// Hold id lists retrieved one at a time
					IntPtr tempIdListPointer = IntPtr.Zero;

					// Fetch one item id list at a time
					while (IsOk(enumIds.Next(1, ref tempIdListPointer, 0)))
					{
						// Stop getting child id lists once we reach the end of the list
						if (IsNullPointer(tempIdListPointer))
						{
							break;
						}

						// Convert temp pointer to idl bytes for caching
						byte[]? childIdList = PointerToItemIdList(tempIdListPointer);
						if (childIdList is not null)
						{
							// Ownership of the native pointer ends in PointerToItemIdList, which
							// frees it after copying, so only managed copies are kept.
							childIdLists.Add(childIdList);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Log the exception encountered while trying to populate cache
				ExceptionHelper.Instance.ProcessException(ex);
			}
			finally
			{
				// Release the handle to the enumeration item
				ReleaseEnumIDList(ref enumIds);
			}

			// Return list of child idl lists
			return childIdLists;
		}
		#endregion Private Indexing Methods

		#region Private Bitmap Maintenance Methods

		/// <summary>
		/// Get the info for the item at the end of the provided <paramref name="absoluteIdl"/>
		/// </summary>
		/// <param name="absoluteIdl">Item id list (as absolute path from desktop)</param>
		/// <param name="shgfiFlags">
		/// Configure the exact icon (e.g. size) and information to be returned (e.g. exists)
		/// </param>
		/// <param name="fileInfo">Additional information & icon handle for provided item</param>
		/// <returns><c>true</c> if info retrieval was successful, <c>false</c> otherwise</returns>
		private static bool TryGetFileInfo(byte[] absoluteIdl, uint shgfiFlags, out NativeMethods.SHFILEINFO fileInfo)
		{
			// Clear the data structure before potentially partially filling it 
			fileInfo = default;

			// Handle errors raised by the shell call
			try
			{
				// Return value of the shell call (zero on failure)
				uint returnSize = 0;

				// Handle temporary storage of bytes as pointer, then get actual icon info from returned pointer
				using (var handle = new Handle<byte[]>(absoluteIdl))
				{
					// Use absolute item id list of the printer item
					returnSize = NativeMethods.SHGetFileInfo(
						handle.Pointer,
						0,
						ref fileInfo,
						(uint)Marshal.SizeOf(fileInfo),
						shgfiFlags
					);
				}

				// A non-zero return value means success
				return returnSize is not 0;
			}
			catch (Exception ex)
			{
				//Log the exception
				ExceptionHelper.Instance.ProcessException(ex);

				// A zero-filled SHFILEINFO is returned on failure, so its icon handle is zero and
				// DestroyIcon skips it.
				return false;
			}
		}

		/// <summary>
		/// Map the provided printer display name to the selected icon index
		/// </summary>
		/// <returns><c>true</c> if the icon represeting this printer has changed, <c>false</c> otherwise</returns>
		private static bool UpdatePrinterIconMapping(string printerDisplayName, int iconIndex)
		{
			// Return whether the icon has changed or not
			if (!PrinterNameToIconMap.TryGetValue(printerDisplayName, out int iconIndexBefore))
			{
				// Add the printer and index to the map if was not already present
				PrinterNameToIconMap.Add(printerDisplayName, iconIndex);

				// Return true since this is a new icon
				return true;
			}

			// Otherwise, update the existing information since we retrieved the old info anyway
			PrinterNameToIconMap[printerDisplayName] = iconIndex;

			// Return whether this icon index was different to the one mapped to this printer
			return iconIndex != iconIndexBefore;
		}

		/// <summary>
		/// Actual print icons retrieval (given the applicable flags)
		/// </summary>
		/// <param name="iconIndices">
		/// The icon indices (referencing system icons list) to be retrieved
		/// </param>
		/// <remarks>These icons will be cached if not already existing</remarks>
		private static void GetSystemIcons(HashSet<int> iconIndices)
		{
			// Use try/catch/finally to safely handle inner code and still release COM object
			NativeMethods.IImageList? imageList = null;
			// The image list is obtained once per refresh and released in finally even if a single
			// icon conversion throws.
			try
			{
				// Get the system image list of jumbo icons
				if (IsOk(NativeMethods.SHGetImageList(NativeMethods.SHIL_JUMBO, NativeMethods.CLSID_IImageList, out imageList)) && imageList is not null)
				{
					// Get the icons by their index in the system lists
					foreach (int iconIndex in iconIndices)
					{
						// Get the icon from this image list
						IntPtr tempIconHandle = IntPtr.Zero;
						// GetIcon returns a new icon handle owned here, which must be destroyed
						// after the bitmap is copied from it.
						if (IsOk(imageList.GetIcon(iconIndex, 0, ref tempIconHandle)) && !IsNullPointer(tempIconHandle))
						{
							// Create the converted bitmap from icon & clone for transparency fix
							using Bitmap sourceBitmap = Bitmap.FromHicon(tempIconHandle);
							using Bitmap systemBitmap = (Bitmap)sourceBitmap.Clone();

							// Free the icon handle to avoid a leak
							DestroyIcon(ref tempIconHandle);

							// Make the background of the bitmap transparent
							systemBitmap.MakeTransparent();

							// Creating the printer icon given the received icon, also freeze to allow use on separate thread
							IntPtr bitmapIconHandle = systemBitmap.GetHicon();
							BitmapSource printerIcon;
							try
							{
								printerIcon = Imaging.CreateBitmapSourceFromHIcon(bitmapIconHandle, new Int32Rect(0, 0, systemBitmap.Width, systemBitmap.Height), BitmapSizeOptions.FromEmptyOptions());
							// Frozen bitmaps can be read from any thread, which the shared static
							// cache relies on.
								printerIcon.Freeze();
							}
							finally
							{
								// Free the icon handle made for the conversion
								DestroyIcon(ref bitmapIconHandle);
							}

							// Add the printer icon / index to the collection for use
							IconBitmapCache[iconIndex] = printerIcon;
							// The index is marked cached only after a bitmap is stored, so a
							// failed extraction is retried on the next refresh.
							CachedIconIndices.Add(iconIndex);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Log the exception encountered while trying to populate cache
				ExceptionHelper.Instance.ProcessException(ex);
			}
			finally
			{
				// Release the handle to the image list
				ReleaseImageList(ref imageList);
			}
		}
		#endregion Private Bitmap Maintenance Methods

		#region Private Extensions For Verbose Code

		/// <summary>
		/// Whether the provided function is successful
		/// </summary>
		private static bool IsOk(int returnValue) => returnValue is NativeMethods.S_OK;

		/// <summary>
		/// Whether a call has returned a "null" address (for a reason)
		/// </summary>
		private static bool IsNullPointer(IntPtr pointer) => pointer == IntPtr.Zero;

		/// <summary>
		/// Convert the output of a shell folder call to a byte array
		/// </summary>
		private static byte[]? PointerToItemIdList(IntPtr idlPointer)
		{
			// Do IDL pointer => byte[] conversion
			try
			{
				// Initialize IDL size and temporary size
				long idlSize = 0;

				// Calculate the size of the IDL
				int[] tempSize = new int[1];
				// Each item in an id list starts with a 2-byte length that includes those 2 bytes;
				// the list ends with a length of 0.
				using (var handle = new Handle<int[]>(tempSize))
				{
					// The walk sums item lengths until the zero terminator, for example items of
					// 20 and 14 bytes give idlSize 34.
					while (true)
					{
						// Get the next entry in the IDL
						IntPtr temp = new(idlPointer.ToInt64() + idlSize);

						// Copy 2 bytes from temp IDL to temp size
						NativeMethods.CopyMemory(handle.Pointer, temp, 2);

						// Add in the size of the item id and quit if it is 0
						idlSize += tempSize[0];
						// Only the low two bytes of tempSize are written, so the upper bytes must
						// stay zero from the array's initial state.
						if (tempSize[0] is 0)
						{
							break;
						}
					}
				}

				// Copy the whole IDL including its terminator
				byte[] idlBytes = new byte[idlSize + 2];
				// Two extra bytes hold the zero terminator, for example 34 + 2 = 36 bytes in
				// total.
				using (var handle = new Handle<byte[]>(idlBytes))
				{
					// Copy the bytes
					NativeMethods.CopyMemory(handle.Pointer, idlPointer, idlSize + 2);
				}

				// Free handle
				Marshal.FreeCoTaskMem(idlPointer);

				// The native list was freed above, so callers must use only the returned bytes.
				return idlBytes;
			}
			catch (Exception ex)
			{
				// Log the exception encountered while trying to populate cache
				ExceptionHelper.Instance.ProcessException(ex);

				return null;
			}
		}

		/// <summary>
		/// Create an absolute path from a root IDL list and a relative one
		/// </summary>
		private static byte[]? CreateAbsoluteIdList(byte[] parentIdList, byte[] relativeIdList)
		{
			// The parent's 2-byte terminator is dropped and the child list, with its own
			// terminator, is appended after the parent items.
			try
			{
				// Combine the parent IDL list and the relative IDL list into an absolute one
				byte[] idlBytes = new byte[parentIdList.LastIndex() + relativeIdList.LastIndex() + 1];
				using (var parentHandle = new Handle<byte[]>(idlBytes))
				{
					using (var relativeHandle = new Handle<byte[]>(parentIdList))
					{
						// For a 36-byte parent, LastIndex is 35 and 34 bytes are copied, leaving
						// out the terminator.
						NativeMethods.CopyMemory(parentHandle.Pointer, relativeHandle.Pointer, parentIdList.LastIndex() - 1);
					}

					using (var relativeHandle = new Handle<byte[]>(relativeIdList))
					{
						// The child is written at offset 34, straight after the parent's last
						// item.
						NativeMethods.CopyMemory(new IntPtr(parentHandle.Address + parentIdList.LastIndex() - 1), relativeHandle.Pointer, relativeIdList.LastIndex());
					}
				}

				return idlBytes;
			}
			catch (Exception ex)
			{
				// Log the exception encountered while trying to populate cache
				ExceptionHelper.Instance.ProcessException(ex);

				return null;
			}
		}
		#endregion Private Extensions For Verbose Code

		#region Private Disposal Methods

		/// <summary>
		/// Release a handle to a shell folder
		/// </summary>
		/// <param name="shellFolder">A shell folder instance</param>
		private static void ReleaseShellFolder(ref NativeMethods.IShellFolder? shellFolder)
		{
			// Exceptions while releasing are logged, not rethrown, so cleanup in finally blocks
			// never hides an earlier result.
			try
			{
				if (shellFolder is not null)
				{
					// FinalReleaseComObject drops every reference held by this runtime wrapper, so
					// the object must not be shared elsewhere.
					Marshal.FinalReleaseComObject(shellFolder);
				}
			}
			catch (Exception ex)
			{
				// Log the exception encountered while trying to release unmanaged object
				ExceptionHelper.Instance.ProcessException(ex);
			}

			// Null out to prevent access to this reference after being disposed
			shellFolder = null;
		}

		/// <summary>
		/// Release a handle to an EnumIDList
		/// </summary>
		/// <param name="enumIds">An EnumIDList instance</param>
		private static void ReleaseEnumIDList(ref NativeMethods.IEnumIDList? enumIds)
		{
			try
			{
				if (enumIds is not null)
				{
					Marshal.FinalReleaseComObject(enumIds);
				}
			}
			catch (Exception ex)
			{
				// Log the exception encountered while trying to release unmanaged object
				ExceptionHelper.Instance.ProcessException(ex);
			}

			// Null out to prevent access to this reference after being disposed
			enumIds = null;
		}

		/// <summary>
		/// Release a handle to an ImageList
		/// </summary>
		/// <param name="imageList">An ImageList instance</param>
		private static void ReleaseImageList(ref NativeMethods.IImageList? imageList)
		{
			try
			{
				if (imageList is not null)
				{
					Marshal.FinalReleaseComObject(imageList);
				}
			}
			catch (Exception ex)
			{
				// Log the exception encountered while trying to release unmanaged object
				ExceptionHelper.Instance.ProcessException(ex);
			}

			// Null out to prevent access to this reference after being disposed
			imageList = null;
		}

		// Call OS entry point to destroy icon (and remove handle) for memory leak purposes
		private static void DestroyIcon(ref IntPtr iconHandle)
		{
			// Catch issues from calling this function on potentially null pointer
			try
			{
				// Only call when a proper handle is there
				if (!IsNullPointer(iconHandle))
				{
					// The handle is zeroed afterwards so a second call on the same variable does
					// nothing.
					NativeMethods.DestroyIcon(iconHandle);
				}
			}
			catch (Exception ex)
			{
				// Log the exception encountered while trying to release unmanaged object
				ExceptionHelper.Instance.ProcessException(ex);
			}

			// Don't want to try any further icon things with this object
			iconHandle = IntPtr.Zero;
		}
		#endregion Private Disposal Methods
	}
}
