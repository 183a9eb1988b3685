/*
 * Adds a full-sheet flag to a material list item; the copy constructor copies it, and equality and
 * ordering first defer to the base class, checking the flag only when the base finds the items
 * alike.
 */
using System;
using System.Runtime.Serialization;

namespace Daldaren.Entity
{
	[Serializable]
	public class MaterialListAreaItem : MaterialListItem
	{
		#region Fields
		public bool fullSheet;

		#endregion Fields
		
		#region Constructors and Destructors
		public MaterialListAreaItem()
		{
		}
		
		public MaterialListAreaItem(Guid id)
			: base(id)
		{
		}
		
		public MaterialListAreaItem(MaterialListAreaItem itemToCopy)
			: base(itemToCopy)
		{
			this.fullSheet = itemToCopy.fullSheet;
		}

		protected MaterialListAreaItem(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		#endregion Constructors and Destructors

		#region Methods
		public override bool Equal(MaterialListItem mli, bool includePly)
		{
			MaterialListAreaItem matalist = mli as MaterialListAreaItem;
			if (null == matalist)
			{
				// An item that is not an area item, including null, is never equal.
				return false;
			}

			bool equal = base.Equal(matalist, includePly);
			if (equal)
			{
				equal &= this.fullSheet == matalist.fullSheet;
			}

			return equal;
		}

		public override int CompareTo(object obj)
		{
			int compareTo = base.CompareTo(obj);
			if (compareTo == 0 && obj is MaterialListAreaItem)
			{
				MaterialListAreaItem info2 = obj as MaterialListAreaItem;
				// Only base-comparison ties reach here; false sorts before true, so a
				// partial-sheet item precedes a full-sheet one.
				compareTo = this.fullSheet.CompareTo(info2.fullSheet);
			}
			return compareTo;
		}
		#endregion
	}
}
