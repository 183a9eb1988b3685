/*
 * Immutable, serializable tree node for navigation: a key, a display name and child nodes, all
 * fixed when it is built.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.TransferCenter.SharedTypes.API
{
	[Serializable]
	public sealed class NavigationNodeInfo
	{
		private readonly string _key;
		private readonly string _displayName;
		private readonly IReadOnlyList<NavigationNodeInfo> _children;

		public NavigationNodeInfo(string key, string displayName, IReadOnlyList<NavigationNodeInfo> children = null)
		{
			// Empty strings are rejected as well as null, and both throw ArgumentNullException.
			if (string.IsNullOrEmpty(key)) throw new ArgumentNullException(nameof(key));
			if (string.IsNullOrEmpty(displayName)) throw new ArgumentNullException(nameof(displayName));

			_key = key;
			_displayName = displayName;
			// Null children become an empty array, so Children is never null and callers can
			// iterate it without checks.
			_children = children ?? new NavigationNodeInfo[0];
		}

		public string Key => _key;
		public string DisplayName => _displayName;
		public IReadOnlyList<NavigationNodeInfo> Children => _children;
	}
}
