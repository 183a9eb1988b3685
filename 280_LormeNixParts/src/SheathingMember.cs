/*
 * Holds a sheathing piece as a solid member and adds its own values: a trimmable-end flag and end
 * index, block length and width, trimmable and trimmed lengths, a count of verticals and a
 * trimmable-end brand. The member's material is read and written through the ISheathing view. The
 * parameterless Initialize resets these values to defaults after the base defaults. Copy carries
 * them over from another sheathing member. The serialization constructor fills the fields from a
 * stream instead.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;
using LormeNix.FabricatedItems;

namespace LormeNix.Parts
{
    /// <summary>
    /// Summary description for SheathingMember.
    /// </summary>
	[Serializable]
	public class SheathingMember : SolidMember
	{
		bool trimmableEnd;
		/// <summary>
		/// After Initialize this is -1, which stands before any end has been set.
		/// </summary>
		int	 whichEnd;
		float blockLength;
		float blockWidth;
		float trimmableLength;
		float trimmedLength;
		int numberOfVerticals;
		string trimmableEndBrand;

		public bool TrimmableEnd
		{ 
			get { return trimmableEnd; }
			set { trimmableEnd = value; }
		}

		public int WhichEnd
		{ 
			get { return whichEnd; }
			set { whichEnd = value; }
		}

		public float BlockLength
		{ 
			get { return blockLength; }
			set { blockLength = value; }
		}

		public float BlockWidth
		{ 
			get { return blockWidth; }
			set { blockWidth = value; }
		}
		public float TrimmableLength
		{ 
			get { return trimmableLength; }
			set { trimmableLength = value; }
		}
		public float TrimmedLength
		{ 
			get { return trimmedLength; }
			set { trimmedLength = value; }
		}
		public int NumberOfVerticals
		{ 
			get { return numberOfVerticals; }
			set { numberOfVerticals = value; }
		}
		public string TrimmableEndBrand
		{ 
			get { return trimmableEndBrand; }
			set { trimmableEndBrand = value; }
		}

		public ISheathing Sheathing
		{ 
			// A material that is not an ISheathing makes this cast throw InvalidCastException; a
			// null material comes back as null.
			get { return (ISheathing)this.Material; }
			set { this.Material = (IMaterial)value; }
		}

		public override float MemberDepth
		{ get { throw new Exception("The MemberDepth method or operation is not implemented."); } }

		public override float MemberThickness
		{ get { throw new Exception("The MemberThickness method or operation is not implemented."); } }


		public SheathingMember() : base()
		{} //SheathingMember

		/// <summary>
		/// Label and member type are set first, then the parameterless Initialize applies the field
		/// defaults.
		/// </summary>
		public override void Initialize(string szLabel, MemberType eMemberType)
		{
			this.SetMemberLabel(szLabel);
			this.MemberType = eMemberType;
			this.Initialize();
		}

		public override void Initialize()
		{
			// The base runs first, so the sheathing defaults and the Front line location set below
			// take effect over whatever the base assigned.
			base.Initialize();
			this.trimmableEnd					= false;
			this.whichEnd						= -1;
			this.LineLocation 					= LineLocn.Front;
			this.BlockLength					= 0.0f;
			this.BlockWidth						= 0.0f;
			this.TrimmableLength				= 0.0f;
			this.TrimmedLength					= 0.0f;
			this.NumberOfVerticals				= 0;
			TrimmableEndBrand					= "";
		}

		/// <summary>
		/// Constructor - Creates a new SheathingMember
		/// </summary>
		/// <param name="info">SerializationInfo</param>
		/// <param name="context">StreamingContext</param>
		public SheathingMember(SerializationInfo info, StreamingContext context)
		{
			// Field values come from the serialized data through the helper, so the Initialize
			// defaults are not applied on this path.
			SerializationHelper.SetFields(this, info, context);
		}

		/// <summary>
		/// Will return true if this is a SheathingMember, false otherwise.
		/// </summary>
		public override bool IsSheathingMember
		{
			get {return true;}
		}

		/// <summary>
		/// Will return false always.
		/// </summary>
		public override bool IsOnFlat
		{
			get {return false;}
		}

		/// <summary>
		/// Copies properties from another Sheathing Member
		/// </summary>
		/// <param name="from"></param>
		public override void Copy(Member from)
		{
			// Copying from null or from itself does nothing.
			if (from == null || this == from)
			{
				return;
			}
			base.Copy(from);
			// When the source is a member of another kind, only the base properties are copied and
			// the sheathing values here keep their current settings.
			var cAncestor = from as SheathingMember;
			if (cAncestor != null)
			{
				this.TrimmableEnd = cAncestor.TrimmableEnd;
				this.WhichEnd = cAncestor.WhichEnd;
				this.BlockLength = cAncestor.BlockLength;
				this.BlockWidth = cAncestor.BlockWidth;
				this.TrimmableLength = cAncestor.TrimmableLength;
				this.TrimmedLength = cAncestor.TrimmedLength;
				this.NumberOfVerticals = cAncestor.NumberOfVerticals;
				this.TrimmableEndBrand = cAncestor.TrimmableEndBrand;
			}
		}
	} //class SheathingMember
} //namespace
