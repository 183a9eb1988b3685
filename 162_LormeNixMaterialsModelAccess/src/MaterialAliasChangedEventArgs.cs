/*
 * Carries, read-only, the key of the material whose alias changed and its new trimmed alias;
 * InventoryHandle builds it before notifying subscribers.
 */
using LormeNix.Materials.Common;
using System;

namespace LormeNix.Materials.ModelAccess
{
	public class MaterialAliasChangedEventArgs : EventArgs
	{
		private readonly MaterialKey _materialKey;
		private readonly string _newAlias;

		public MaterialAliasChangedEventArgs(MaterialKey materialKey, string newAlias)
		{
			_materialKey = materialKey;
			_newAlias = newAlias;
		}

		public MaterialKey MaterialKey
		{
			get { return _materialKey; }
		}

		public string NewAlias
		{
			get { return _newAlias; }
		}
	}
}
