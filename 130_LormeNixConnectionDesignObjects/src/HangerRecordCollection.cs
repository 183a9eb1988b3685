using LormeNix.ConnectionDesign.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;

namespace LormeNix.ConnectionDesign.Objects
{
	/// <summary>
	/// List of hanger records with a preferred connector. The typed indexer clamps out-of-range
	/// indices instead of throwing.
	/// </summary>
	[Serializable]
	public class HangerRecordCollection : List<HangerDesignRecord>, IHangerRecordCollection, ICloneable
	{
		#region Private

		/// <summary>
		/// Stored preferred connector for this hanger collection.
		/// </summary>
		IHangerDesignRecord _preferredConnector;
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets and Sets the preferred connector for this hanger collection.
		/// </summary>
		public IHangerDesignRecord PreferredConnector
		{
			get
			{
				return _preferredConnector;
			}
			set
			{
				_preferredConnector = value;
			}
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for HangerRecordCollection
		/// </summary>
		public HangerRecordCollection()
		{
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Bound the index.
		/// </summary>
		/// <param name="index">Index to bound.</param>
		/// <returns>The bounded index.</returns>
		/// <remarks>
		/// This method will bound the input index to be greater than or equal to
		/// zero and less than or equal to Count - 1.
		/// </remarks>
		int boundIndex(int index)
		{
			// bound the index.
			if (index <= 0) return 0;

			// Indices past the end clamp to the last item, e.g. index 7 with Count 3 gives 2. With
			// Count 0 this returns -1.
			if (index >= Count) return Count - 1;
			return index;
		}
		#endregion

		#region IConnectionDesignRecordCollection implementation

		/// <summary>
		/// Read the collection.
		/// </summary>
		/// <param name="index">Index of the record.</param>
		/// <returns>The record at the index.</returns>
		IHangerDesignRecord IHangerRecordCollection.this[int index]
		{
			get
			{
				// The interface indexer does not clamp; an out-of-range index throws as on a plain
				// List.
				return base[index];
			}
		}

		IEnumerator<IHangerDesignRecord> IEnumerable<IHangerDesignRecord>.GetEnumerator()
		{
			for (int i = 0; i < Count; ++i)
			{
				// Goes through the clamping indexer, but i is always in range here.
				yield return this[i];
			}
			yield break;
		}
		#endregion

		/// <summary>
		/// Read the collection.
		/// </summary>
		/// <param name="index">Index of the record.</param>
		/// <returns>The record at the bounded index, or null when the collection is empty.</returns>
		/// <remarks>
		/// This method will bound the input index to be greater than or equal to
		/// zero and less than or equal to Count - 1.
		/// </remarks>
		public virtual new HangerDesignRecord this[int index]
		{
			get
			{
				// Negative indices clamp to 0, so index -5 returns the first record.
				index = boundIndex(index);
				// Guards the empty case, where the clamped index is 0 or -1 and no record exists,
				// so null is returned.
				if (index >= 0 && index < Count)
				{
					return base[index];
				}

				return null;
			}
		}

		/// <summary>
		/// Copy one hanger record collection into another. The records are deep copied.
		/// </summary>
		/// <param name="from">Collection from which to copy.</param>
		public void Copy(HangerRecordCollection from)
		{
			if (from == null) return;

			// Existing records are discarded; the result holds only clones of the source records.
			Clear();

			foreach (HangerDesignRecord r in from)
			{
				HangerDesignRecord hr = (HangerDesignRecord)r.Clone();
				base.Add(hr);
			}

			// The preferred connector reference is kept as is, so it points at the source's
			// record, not at one of the new clones.
			this._preferredConnector = from.PreferredConnector;
		}

		#region ICloneable Members

		/// <summary>
		/// Null entries are skipped, so the clone can have fewer items than the source.
		/// PreferredConnector is not carried over and stays null.
		/// </summary>
		public object Clone()
		{
			HangerRecordCollection hrc = new HangerRecordCollection();
			hrc.Clear();
			foreach (HangerDesignRecord hdr in this)
			{
				if (null != hdr)
				{
					hrc.Add((HangerDesignRecord)hdr.Clone());
				}
			}

			return hrc;
		}
		#endregion
	}
}
