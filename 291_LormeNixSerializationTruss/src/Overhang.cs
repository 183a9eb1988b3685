/*
 * Describes an overhang by its length, type and height and by whether it is a top chord overhang.
 * All four values are nullable, so the parameterless constructor yields an overhang with nothing
 * set.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class Overhang
	{
		public System.Nullable<float> OverhangLength
		{
			get;
			set;
		}

		public System.Nullable<OverhangTypes> OverhangType
		{
			get;
			set;
		}

		public System.Nullable<bool> TopChordOverhang
		{
			get;
			set;
		}

		public System.Nullable<float> OverhangHeight
		{
			get;
			set;
		}

		public Overhang()
		{
		}

		public Overhang(System.Nullable<float> overhangLength, System.Nullable<OverhangTypes> overhangType, System.Nullable<bool> topChordOverhang, System.Nullable<float> overhangHeight)
		{
			this.OverhangLength = overhangLength;
			this.OverhangType = overhangType;
			this.TopChordOverhang = topChordOverhang;
			this.OverhangHeight = overhangHeight;
		}
	}
}
