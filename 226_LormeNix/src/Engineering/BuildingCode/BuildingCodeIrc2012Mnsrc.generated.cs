/*
 * Serializable building-code class built on BuildingCodeIRC2012 that overrides only its identity:
 * Code gives IRC2012_MNSRC, BuildingCodeEng gives MNSRC_IRC2012, and Description returns the
 * inherited Name.
 */
namespace LormeNix.Engineering.BuildingCode
{
	[System.SerializableAttribute()]
	public class BuildingCodeIrc2012Mnsrc : LormeNix.Engineering.BuildingCode.BuildingCodeIRC2012
	{
		public BuildingCodeIrc2012Mnsrc()
			: base()
		{ }

		public BuildingCodeIrc2012Mnsrc(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC source)
			: base(source)
		{ }

		/// <summary>
		/// Deserialization constructor; it only hands the stored state up to the base class.
		/// </summary>
		private BuildingCodeIrc2012Mnsrc(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }

		public override LormeNix.Engineering.BuildingCode.BuildingCodeType Code
		{
			get
			{
				return LormeNix.Engineering.BuildingCode.BuildingCodeType.IRC2012_MNSRC;
			}
		}

		public override LormeNix.Defaults.BuildingCode BuildingCodeEng
		{
			get
			{
				return LormeNix.Defaults.BuildingCode.MNSRC_IRC2012;
			}
		}

		public override string Description
		{
			get
			{
				return Name;
			}
		}
	}
}
