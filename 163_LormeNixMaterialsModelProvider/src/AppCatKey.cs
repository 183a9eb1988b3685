/*
 * Pairs an application category Guid with a short Bit value, both fixed at construction and
 * read-only.
 */
using System;

namespace LormeNix.Materials.ModelProvider
{
	#region AppCatKey

	class AppCatKey
	{
		public Guid Id
		{
			get
			{
				return _id;
			}
		}

		public short Bit
		{
			get
			{
				return _bit;
			}
		}

		public AppCatKey( Guid id, short bit )
		{
			_id = id;
			_bit = bit;
		}

		readonly Guid _id;
		readonly short _bit;
	}

	#endregion
}
