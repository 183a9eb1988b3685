/*
 * Serializable building-code class built on BuildingCodeIRC2012 that overrides only its identity:
 * Code gives IRC2012_FRC2013, BuildingCodeEng gives FRC2013, and Description returns the inherited
 * Name.
 */
namespace LormeNix.Engineering.BuildingCode
{
	[System.SerializableAttribute()]
	public class BuildingCodeIrc2012Frc2013 : LormeNix.Engineering.BuildingCode.BuildingCodeIRC2012
	{
		public BuildingCodeIrc2012Frc2013()
			: base()
		{ }

		public BuildingCodeIrc2012Frc2013(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC source)
			: base(source)
		{ }

		/// <summary>
		/// Protected rather than private because BuildingCodeIrc2012Frc2017 derives from this class
		/// and its own deserialization constructor chains to this one.
		/// </summary>
		protected BuildingCodeIrc2012Frc2013(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }

		public override LormeNix.Engineering.BuildingCode.BuildingCodeType Code
		{
			get
			{
				return LormeNix.Engineering.BuildingCode.BuildingCodeType.IRC2012_FRC2013;
			}
		}

		public override LormeNix.Defaults.BuildingCode BuildingCodeEng
		{
			get
			{
				return LormeNix.Defaults.BuildingCode.FRC2013;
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
