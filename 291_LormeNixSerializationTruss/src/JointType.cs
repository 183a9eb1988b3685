/*
 * Classifies a joint with twelve separate bool? flags, from IsLoad through IsDadoCut.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class JointType
	{

		public JointType() { }
		/// <summary>
		/// Takes the flags in the same order the properties are declared. Nothing enforces which
		/// flags may be combined, so a joint can be marked, for example, both IsFree and IsBearing.
		/// A null flag is distinct from false.
		/// </summary>
		public JointType(bool? isLoad, bool? isWood, bool? isSplice, bool? isBearing, bool? isPhysical, bool? isFree, bool? isHeel, bool? isFictitious, bool? isNonStructural, bool? isSiteCut, bool? isPlatable, bool? isDadoCut)
		{
			this.IsLoad = isLoad;
			this.IsWood = isWood;
			this.IsSplice = isSplice;
			this.IsBearing = isBearing;
			this.IsPhysical = isPhysical;
			this.IsFree = isFree;
			this.IsHeel = isHeel;
			this.IsFictitious = isFictitious;
			this.IsNonStructural = isNonStructural;
			this.IsSiteCut = isSiteCut;
			this.IsPlatable = isPlatable;
			this.IsDadoCut = isDadoCut;
		}

		public bool? IsLoad { get; set; }
		public bool? IsWood { get; set; }
		public bool? IsSplice { get; set; }
		public bool? IsBearing { get; set; }
		public bool? IsPhysical { get; set; }
		public bool? IsFree { get; set; }
		public bool? IsHeel { get; set; }
		public bool? IsFictitious { get; set; }
		public bool? IsNonStructural { get; set; }
		public bool? IsSiteCut { get; set; }
		public bool? IsPlatable { get; set; }
		public bool? IsDadoCut { get; set; }
	}
}
