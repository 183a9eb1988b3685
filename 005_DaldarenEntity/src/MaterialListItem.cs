using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
	/// <summary>
	/// One line of a wall's material (cut) list: the piece's material, sizes and end cuts, for
	/// the entity whose id it carries. Equal items are consolidated into one label.
	/// </summary>
	[Serializable]
	public partial class MaterialListItem : IComparable, ISerializable
	{
		#region Fields
		private Guid id;
		public string material;
		public float length;
		public float width;
		public float depth;
		public int headerPly;
		public string startBevelCuts;
		public string endBevelCuts;
		public string startAngleCuts;
		public string endAngleCuts;
		// What part 204's wall sets on its items: the member's kind, cuts and way of lying, how it
		// is attached, the stock list its material comes from, the segment its label stands on, and
		// (for an entry of the consolidated list) how many pieces it stands for and their ids.
		public MemberType type;
		public MemberReduction reductions;
		public MemberOrientation orientation;
		public Attachment attachment;
		public ConsiderList considerList;
		public LineSeg labelLineSegment;
		public int quantity = 1;
		public List<Guid> IDList = new List<Guid>();
		private bool isLoose;

		#endregion Fields

		#region Constructors and Destructors
		public MaterialListItem()
		{
		}

		public MaterialListItem(Guid id)
		{
			this.id = id;
		}

		public MaterialListItem(MaterialListItem itemToCopy)
		{
			this.id = itemToCopy.id;
			this.material = itemToCopy.material;
			this.length = itemToCopy.length;
			this.width = itemToCopy.width;
			this.depth = itemToCopy.depth;
			this.headerPly = itemToCopy.headerPly;
			this.startBevelCuts = itemToCopy.startBevelCuts;
			this.endBevelCuts = itemToCopy.endBevelCuts;
			this.startAngleCuts = itemToCopy.startAngleCuts;
			this.endAngleCuts = itemToCopy.endAngleCuts;
			this.type = itemToCopy.type;
			this.reductions = itemToCopy.reductions;
			this.orientation = itemToCopy.orientation;
			this.attachment = itemToCopy.attachment;
			this.considerList = itemToCopy.considerList;
			this.labelLineSegment = itemToCopy.labelLineSegment == null ? null : new LineSeg(itemToCopy.labelLineSegment);
			this.quantity = itemToCopy.quantity;
			this.IDList = new List<Guid>(itemToCopy.IDList);
			this.isLoose = itemToCopy.isLoose;
		}

		/// <summary>
		/// Reads back every serializable field of the item's own type, a derived item's too, under
		/// the names GetObjectData wrote them.
		/// </summary>
		protected MaterialListItem(SerializationInfo info, StreamingContext context)
		{
			foreach (FieldInfo field in FormatterServices.GetSerializableMembers(GetType(), context))
			{
				field.SetValue(this, info.GetValue(field.Name, field.FieldType));
			}
		}

		#endregion Constructors and Destructors

		#region Properties
		public Guid ID
		{
			get { return this.id; }
		}

		/// <summary>Whether the piece goes with the wall loose (not fastened in place).</summary>
		public bool IsLoose
		{
			get { return this.isLoose; }
			set { this.isLoose = value; }
		}

		/// <summary>Where the item's label goes: the middle of its label segment (the origin when it has none).</summary>
		public FPoint labelLocation
		{
			get { return this.labelLineSegment == null ? new FPoint(0f, 0f) : (this.labelLineSegment.StartPoint + this.labelLineSegment.EndPoint) / 2f; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Two items are equal when they describe the same piece, whatever entity each is for; the
		/// ply of a header counts only with includePly.
		/// </summary>
		/// <summary>Whether the two describe the same piece, header plies included (the wall consolidates its list so).</summary>
		public bool Equal(MaterialListItem mli)
		{
			return Equal(mli, true);
		}

		public virtual bool Equal(MaterialListItem mli, bool includePly)
		{
			return mli != null
				&& this.material == mli.material
				&& this.length == mli.length
				&& this.width == mli.width
				&& this.depth == mli.depth
				&& this.startBevelCuts == mli.startBevelCuts
				&& this.endBevelCuts == mli.endBevelCuts
				&& this.startAngleCuts == mli.startAngleCuts
				&& this.endAngleCuts == mli.endAngleCuts
				&& (!includePly || this.headerPly == mli.headerPly);
		}

		/// <summary>
		/// Orders by material name, then length, width, depth and ply; anything that is not an
		/// item sorts first.
		/// </summary>
		public virtual int CompareTo(object obj)
		{
			MaterialListItem other = obj as MaterialListItem;
			if (other == null)
			{
				return 1;
			}

			int compareTo = string.CompareOrdinal(this.material, other.material);
			if (compareTo == 0)
			{
				compareTo = this.length.CompareTo(other.length);
			}
			if (compareTo == 0)
			{
				compareTo = this.width.CompareTo(other.width);
			}
			if (compareTo == 0)
			{
				compareTo = this.depth.CompareTo(other.depth);
			}
			if (compareTo == 0)
			{
				compareTo = this.headerPly.CompareTo(other.headerPly);
			}
			return compareTo;
		}

		/// <summary>
		/// Writes every serializable field of the item's own type, so a derived item's fields go
		/// with the base's.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			foreach (FieldInfo field in FormatterServices.GetSerializableMembers(GetType(), context))
			{
				info.AddValue(field.Name, field.GetValue(this));
			}
		}
		#endregion
	}
}
