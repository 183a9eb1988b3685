using System;
using LormeNix.ModeledTruss.Details;
using LormeNix.Geometry;

namespace LormeNix.Truss
{
    /// <summary>A signature object that stores a structure detail.</summary>
    [Serializable]
    public class StructureDetailSignature :
        IComparable
	{
		private TrussDetailType detailType;

		private Point2D location;

		private float detailWidth;

		/// <summary>
		/// The five numerized fields hold packed values for a detail's settings; AreSame compares
		/// them as whole numbers.
		/// </summary>
		private long numerizedfBools;

		private long numerizedFloats;

		private long numerizedInts;

		private long numerizedEnums;

		private long numerizedOthers;

        public StructureDetailSignature()
        {
        }

        /// <summary>Compares the horizontal locations of two signatures.</summary>
        /// <param name="obj">signature to compare.</param>
        /// <returns>The comparison of the X locations, or 0 if the object is not a signature.</returns>
        public int CompareTo(object obj)
        {
            // Null or another type compares as equal, so sorting mixed objects does not throw but
            // gives no order for them.
            if (obj != null)
            {
                StructureDetailSignature structureDetailSignature = obj as StructureDetailSignature;
                if (structureDetailSignature != null)
                {
                    // Sorts by X alone, so signatures at the same X rank equal regardless of type.
                    return location.X.CompareTo(structureDetailSignature.Location.X);
                }
            }
            return 0;
        }

        /// <summary>Gets or sets the detail type.</summary>
        /// <value>The detail type.</value>
        public TrussDetailType DetailType
        {
            get
            {
                return detailType;
            }
            set
            {
                detailType = value;
            }
        }

        /// <summary>Gets or sets the location.</summary>
        /// <value>The Location.</value>
        public Point2D Location
        {
            get
            {
                return location;
            }
            set
            {
                location = value;
            }
        }

        /// <summary>Gets or sets the detail width.</summary>
        /// <value>The detail width.</value>
        public float DetailWidth
        {
            get
            {
                return detailWidth;
            }
            set
            {
                detailWidth = value;
            }
        }

        /// <summary>Gets or sets the bit array of the boolean flags.</summary>
        /// <value>The Bits Numberize.</value>
        public long NumerizedfBools
		{
			get
			{
				return numerizedfBools;
			}
			set
			{
				numerizedfBools = value;
			}
		}

        /// <summary>Gets or sets the bit array of the floats.</summary>
        /// <value>The Bits Numberize.</value>
        public long NumerizedFloats
		{
			get
			{
				return numerizedFloats;
			}
			set
			{
				numerizedFloats = value;
			}
		}

        /// <summary>Gets or sets the bit array of the ints.</summary>
        /// <value>The Bits Numberize.</value>
        public long NumerizedInts
		{
			get
			{
				return numerizedInts;
			}
			set
			{
				numerizedInts = value;
			}
		}

        /// <summary>Gets or sets the bit array of the fenums.</summary>
        /// <value>The Bits Numberize.</value>
        public long NumerizedEnums
		{
			get
			{
				return numerizedEnums;
			}
			set
			{
				numerizedEnums = value;
			}
		}

        /// <summary>Gets or sets the bit array of the Others.</summary>
        /// <value>The Bits Numberize.</value>
        public long NumerizedOthers
		{
			get
			{
				return numerizedOthers;
			}
			set
			{
				numerizedOthers = value;
			}
		}

		/// <summary>Compares two StructureDetailSignature to see if they are identical.</summary> 
		/// <param name="structureDetailSignature">Structure detail signature to compare with the reference.</param> 
		/// <returns>True if the details are same, false otherwise.</returns>
		public virtual bool AreSame(StructureDetailSignature structureDetailSignature)
		{
			if (structureDetailSignature == null)
			{
				return false;
			}
			// Location is not part of the comparison, so identical details at different positions
			// are the same; widths within 0.001 count as equal.
			if ((detailType != structureDetailSignature.DetailType) ||
				(Math.Abs(detailWidth - structureDetailSignature.DetailWidth) > (0.001f)) ||
				(numerizedfBools != structureDetailSignature.NumerizedfBools) ||
				(numerizedFloats != structureDetailSignature.NumerizedFloats) ||
				(numerizedInts != structureDetailSignature.NumerizedInts) ||
				(numerizedEnums != structureDetailSignature.NumerizedEnums) ||
				(numerizedOthers != structureDetailSignature.NumerizedOthers))
			{
				return false;
			}
			return true;
		}

        /// <summary>Copies the contents of the provided structure detail signature to this object</summary>
        /// <param name="from">structure detail signature to copy.</param>
        public void Copy(StructureDetailSignature from)
        {
            if ((from == null) || ReferenceEquals(this, from))
            {
                return;
            }
			detailType = from.DetailType;
			// Location is assigned rather than cloned; if Point2D is a reference type the two
			// signatures share it.
			location = from.Location;
			detailWidth = from.DetailWidth;
			numerizedfBools = from.NumerizedfBools;
			numerizedFloats = from.NumerizedFloats;
			numerizedInts = from.NumerizedInts;
			numerizedEnums = from.NumerizedEnums;
			numerizedOthers = from.NumerizedOthers;
		}
	}
}
