/*
 * Provides a list of external connection pieces whose indexer clamps any index into range instead
 * of rejecting it.
 */
using System;
using LormeNix.Defaults;

namespace LormeNix.Pieces
{
	[Serializable]
	public class ExternalConnectionList : ExtendedList<ExternalConnectionInfo> 
	{
		public ExternalConnectionList()
		{
		}

		public new ExternalConnectionInfo this[int index]
		{
			get { return base[boundIndex(index)]; }

			set { base[boundIndex(index)] = value; }
		}

		private int boundIndex(int index)
		{
			// With Count 3, an index of -4 maps to 0 and an index of 7 maps to 2.
			if (index <= 0)
				return 0;
			if (index >= Count)
				return Count - 1;
			return index;
		}
	}
}
