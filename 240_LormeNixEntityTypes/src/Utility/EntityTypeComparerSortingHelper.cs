using System.Collections;
using System.Collections.Generic;
using LormeNix.EntityTypes.Comparer;

namespace LormeNix.EntityTypes.Utility
{
	/// <summary>
	/// Sorting helper is used to sort enumerde types that derive from <see cref="IEntityTypePropertyComparer" />.
	/// </summary>
	internal class EntityTypeComparerSortingHelper : IComparer<IEntityTypePropertyComparer>
	{
		/// <summary>
		/// Sorts in descending order of precedence value. A null counts as
		/// ComparePrecedenceHint.Low.
		/// </summary>
		public int Compare( IEntityTypePropertyComparer x, IEntityTypePropertyComparer y )
		{
			int propertyXPrecendence = x != null ? (int) x.ComparePrecedence : (int) ComparePrecedenceHint.Low;
			int propertyYPrecendence = y != null ? (int) y.ComparePrecedence : (int) ComparePrecedenceHint.Low;

			if( propertyXPrecendence < propertyYPrecendence )
				return 1;
			else if( propertyXPrecendence > propertyYPrecendence )
				return -1;
			else
				return 0;
		}
	}
}
