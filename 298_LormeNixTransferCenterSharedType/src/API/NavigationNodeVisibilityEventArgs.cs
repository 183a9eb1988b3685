/*
 * Event data pairing a navigation node key with a visibility flag.
 */
using System;

namespace LormeNix.TransferCenter.SharedTypes.API
{
	[Serializable]
	public sealed class NavigationNodeVisibilityEventArgs : EventArgs
	{
		private readonly string _key;
		private readonly bool _visibility;

		public NavigationNodeVisibilityEventArgs(string key, bool visibility)
		{
			// Only null is rejected; unlike NavigationNodeInfo, an empty key passes.
			if (key == null) throw new ArgumentNullException(nameof(key));
			_key = key;
			_visibility = visibility;
		}

		public string Key => _key;
		public bool Visibility => _visibility;
	}
}
