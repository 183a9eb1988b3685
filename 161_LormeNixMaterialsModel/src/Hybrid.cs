/*
 * Represents a hybrid lumber user material built from an ordered list of material keys, with
 * order-sensitive equality and index-based key lookup.
 */
using System.Collections.Generic;
using LormeNix.Foundation.Utilities;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public class Hybrid : PredefinedUserMaterial
	{
		public Hybrid( MaterialKey key, string name, string description, string alias
			, ApplicationGroup applicationGroup, bool isObsolete, MaterialKey[] materialKeys 
			)
			: base( key, name, description, alias, applicationGroup, isObsolete )
		{
			_materialKeys = materialKeys;
		}

		public override MaterialType MaterialType { get { return MaterialType.HybridLumber; } }
		public IEnumerable<MaterialKey> MaterialKeys { get { return _materialKeys; } }
		protected override bool SameUserMaterial( UserMaterial item )
		{
			// The cast assumes item is a Hybrid and throws InvalidCastException otherwise. The
			// keys must match in count and position, so [A, B] differs from [B, A].
			var hybrid = (Hybrid)item;
			if (_materialKeys.Length != hybrid._materialKeys.Length)
				return false;

			for (int i = 0; i < _materialKeys.Length; i++)
				if (_materialKeys[i] != hybrid._materialKeys[i])
					return false;

			return true;
		}

		public MaterialKey GetReferenceMaterialKey( int index )
		{
			// An index at or past the end yields null: with three keys, index 3 gives null.
			if (_materialKeys.Length <= index)
			 	return null;

			return _materialKeys[index];
		}

    private readonly MaterialKey[] _materialKeys;
	}
}
