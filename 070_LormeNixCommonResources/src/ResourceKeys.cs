using System.Collections.Generic;
using System.Windows;

namespace LormeNix.Common.Resources
{
	/// <summary>
	/// Each key is a ComponentResourceKey typed on this class, so XAML dictionaries must declare
	/// the matching x:Key with the same type and id string.
	/// </summary>
	public static class ResourceKeys
	{
		// The static ResourceKey properties below provide some advantages over declaring the resources inline or using
		// resource IDs like {StaticResource "sampleDialogService"}:
		//		1. Eliminates `magic strings`.
		//		2. Eliminates the need for Designers to understand how resources are ID'd, and for which control
		//		3. Better Xaml Designer experience. {x:Static resources:ResourceKeys.someResourceId} 
		//		4. Code-Completion and full Intellisense support.
		//		5. Supports full text-search UI from Visual Studio ("Find all references").

		// A horizontal line is displayed beneath a lookup edit contact control when its value is required but not yet specified.
		public static ResourceKey LookUpEditRequiredFieldBorderTemplate
		{
			get { return GetResourceKey("LookUpEditRequiredFieldBorderTemplate"); }
		}

		// A horizontal line is displayed beneath a lookup edit contact control.
		public static ResourceKey LookUpEditBorderTemplate
		{
			get { return GetResourceKey("LookUpEditBorderTemplate"); }
		}

		// Applied to a context menu whose data sources are from the view model.
		public static ResourceKey ContextMenuViewModelStyle
		{
			get { return GetResourceKey("ContextMenuViewModelStyle"); }
		}

		// Applied to a grid splitter to allow resizing.
		public static ResourceKey GridSplitterStyle
		{
			get { return GetResourceKey("GridSplitterStyle"); }
		}

		/// <summary>
		/// Header template for tab items that host user controls.
		/// </summary>
		public static ResourceKey UserControlTabItemHeaderTemplate
		{
			get { return GetResourceKey("UserControlTabItemHeaderTemplate"); }
		}

		/// <summary>
		/// Style for the content area of user control tabs.
		/// </summary>
		public static ResourceKey UserControlTabContentStyle
		{
			get { return GetResourceKey("UserControlTabContentStyle"); }
		}

		/// <summary>
		/// Returns one cached key per id, so repeated property reads give the same instance. The
		/// dictionary is not locked, so first calls are expected from the UI thread.
		/// </summary>
		private static ResourceKey GetResourceKey(object resourceId)
		{
			if (!_resourceKeys.TryGetValue(resourceId, out ResourceKey resourceKey))
			{
				// The id string must match the x:Key id in the resource dictionary exactly; a typo
				// silently yields a key with no resource behind it.
				resourceKey = new ComponentResourceKey(typeof(ResourceKeys), resourceId);
				_resourceKeys.Add(resourceId, resourceKey);
			}

			return resourceKey;
		}

		// Cache the ResourceKey instances for quick lookup
		private static readonly Dictionary<object, ResourceKey> _resourceKeys = new Dictionary<object, ResourceKey>();
	}
}
