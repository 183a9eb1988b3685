using System;
using System.Collections.Generic;
using LormeNix.Parts;

namespace LormeNix.Truss
{
	// Summary:    List of Gusset Part items
	[Serializable]
	[Obsolete("Use of gusset containing class has been eliminated.  Please use standard collection classes.")]
	public class GussetPartList
	{
		#region Member Data

		private List<GussetPart> gussetPartList = new List<GussetPart>();

		#endregion

		#region Constructor

		private GussetPartList()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the number of gusset parts in this list.
		/// </summary>
		public Int32 Count
		{
			get { return gussetPartList.Count; }
		}

		/// <summary>
		/// Return parameterized gusset part component by index, if exists, else null.
		/// </summary>
		public GussetPart this[Int32 index]
		{
			get { return (index < 0 || index >= gussetPartList.Count) ? null : gussetPartList[index]; }
		}

		#endregion

		#region Methods

		public void Add(GussetPart part)
		{
			gussetPartList.Add(part);
		}

		public void Clear()
		{
			gussetPartList.Clear();
		}

		public void RemoveAt(Int32 index)
		{
			gussetPartList.RemoveAt(index);
		}

		public void Remove(GussetPart part)
		{
			gussetPartList.Remove(part);
		}

		#endregion
	}
}
