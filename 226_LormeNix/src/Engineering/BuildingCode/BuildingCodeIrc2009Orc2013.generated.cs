/*
 * Serializable building-code class that keeps all behaviour of BuildingCodeIBC2009 and changes
 * only its identity: Code gives IRC2009_ORC2013, BuildingCodeEng gives the OHIORC13 default, and
 * Description echoes the inherited Name.
 */
using LormeNix.Defaults;

namespace LormeNix.Engineering.BuildingCode
{
	[System.SerializableAttribute()]
	public class BuildingCodeIrc2009Orc2013 : LormeNix.Engineering.BuildingCode.BuildingCodeIBC2009
	{
		public BuildingCodeIrc2009Orc2013()
			: base()
		{ }

		public BuildingCodeIrc2009Orc2013(LormeNix.Engineering.BuildingCode.BuildingCodePropertiesIBC source)
			: base(source)
		{ }

		/// <summary>
		/// Deserialization constructor; it only hands the stored state up to the base class.
		/// </summary>
		private BuildingCodeIrc2009Orc2013(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{ }

		public override LormeNix.Engineering.BuildingCode.BuildingCodeType Code
		{
			get
			{
				return LormeNix.Engineering.BuildingCode.BuildingCodeType.IRC2009_ORC2013;
			}
		}

		public override LormeNix.Defaults.BuildingCode BuildingCodeEng
		{
			get
			{
				return LormeNix.Defaults.BuildingCode.OHIORC13;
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
