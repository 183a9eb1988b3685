/*
 * Serializable building-code class that inherits everything from BuildingCodeIrc2012Frc2013 and
 * overrides the identity again: Code gives IRC2012_FRC2017, BuildingCodeEng gives FRC2017, and
 * Description returns Name.
 */
namespace LormeNix.Engineering.BuildingCode
{
	[System.SerializableAttribute()]
	public class BuildingCodeIrc2012Frc2017 : LormeNix.Engineering.BuildingCode.BuildingCodeIrc2012Frc2013
	{
		public BuildingCodeIrc2012Frc2017()
			: base()
		{ }

		public BuildingCodeIrc2012Frc2017(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC source)
			: base(source)
		{ }

		/// <summary>
		/// Deserialization constructor; chains to the protected constructor of
		/// BuildingCodeIrc2012Frc2013.
		/// </summary>
		private BuildingCodeIrc2012Frc2017(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }

		public override LormeNix.Engineering.BuildingCode.BuildingCodeType Code
		{
			get
			{
				return LormeNix.Engineering.BuildingCode.BuildingCodeType.IRC2012_FRC2017;
			}
		}

		public override LormeNix.Defaults.BuildingCode BuildingCodeEng
		{
			get
			{
				return LormeNix.Defaults.BuildingCode.FRC2017;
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
