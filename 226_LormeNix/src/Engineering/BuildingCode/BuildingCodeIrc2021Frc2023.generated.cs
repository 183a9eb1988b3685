/*
 * Serializable building-code class built on BuildingCodeIRC2021 that sets its identity (Code
 * IRC2021_FRC2023, BuildingCodeEng FRC2023, Description equal to Name). It also narrows the
 * loading standards to a single one.
 */
using LormeNix.Defaults;

namespace LormeNix.Engineering.BuildingCode
{
	[System.SerializableAttribute()]
	public class BuildingCodeIrc2021Frc2023 : LormeNix.Engineering.BuildingCode.BuildingCodeIRC2021
	{
		public BuildingCodeIrc2021Frc2023()
			: base()
		{ }

		public BuildingCodeIrc2021Frc2023(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC source)
			: base(source)
		{ }

		/// <summary>
		/// Deserialization constructor; it only hands the stored state up to the base class.
		/// </summary>
		private BuildingCodeIrc2021Frc2023(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }


		public override LormeNix.Engineering.BuildingCode.BuildingCodeType Code
		{
			get
			{
				return LormeNix.Engineering.BuildingCode.BuildingCodeType.IRC2021_FRC2023;
			}
		}

		public override LormeNix.Defaults.BuildingCode BuildingCodeEng
		{
			get
			{
				return LormeNix.Defaults.BuildingCode.FRC2023;
			}
		}

		public override string Description
		{
			get
			{
				return Name;
			}
		}

		/// <summary>
		/// Limits the choice to ASCE722 alone. A new one-element array is built on every read, so a
		/// caller that changes the returned array does not affect later reads.
		/// </summary>
		public override LormeNix.Engineering.BuildingCode.LoadingStandardType[] AllowedLoadingStandardTypes
		{
			get
			{
				return new LormeNix.Engineering.BuildingCode.LoadingStandardType[] { LormeNix.Engineering.BuildingCode.LoadingStandardType.ASCE722 };
			}
		}
	}
}
