/*
 * Serializable building-code class that keeps all behaviour of BuildingCodeIRC2018 and changes
 * only its identity: Code gives IRC2018_FRC2020, BuildingCodeEng gives the FRC2020 default, and
 * Description echoes the inherited Name.
 */
using LormeNix.Defaults;

namespace LormeNix.Engineering.BuildingCode
{
	[System.SerializableAttribute()]
	public class BuildingCodeIrc2018Frc2020 : LormeNix.Engineering.BuildingCode.BuildingCodeIRC2018
	{
		public BuildingCodeIrc2018Frc2020()
			: base()
		{ }

		public BuildingCodeIrc2018Frc2020(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC source)
			: base(source)
		{ }

		/// <summary>
		/// Deserialization constructor; it only hands the stored state up to the base class.
		/// </summary>
		private BuildingCodeIrc2018Frc2020(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }

		public override LormeNix.Engineering.BuildingCode.BuildingCodeType Code
		{
			get
			{
				return LormeNix.Engineering.BuildingCode.BuildingCodeType.IRC2018_FRC2020;
			}
		}

		public override LormeNix.Defaults.BuildingCode BuildingCodeEng
		{
			get
			{
				return LormeNix.Defaults.BuildingCode.FRC2020;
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
