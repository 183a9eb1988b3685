/*
 * Holds one axial multiplier marked for XML representation. It exposes two lazily created shared
 * instances: NullFactors with 1.0 and MultiPlyFactorsInstance with 0.6.
 */
namespace LormeNix.SingleMemberDesign.NorthAmerica
{
	using LormeNix.Foundation.Utilities.Xml.Attributes;


	[XmlRepresentableAttribute]
	internal class CsaAxialFactors
	{
		/// <summary>
		/// Readonly, so callers cannot alter a shared instance's value.
		/// </summary>
		private readonly float _multiPlyFactor;
		
		private static CsaAxialFactors _nullFactors;
		private static CsaAxialFactors _multiPlyFactors;

		/// <summary>
		/// Private, so instances come only from the two static properties.
		/// </summary>
		private CsaAxialFactors(float multiPlyFactor)
		{
			this._multiPlyFactor = multiPlyFactor;
		}

		internal float MultiPlyFactor
		{
			[XmlElementAttribute]
			get
			{
				return this._multiPlyFactor;
			}
		}

		internal static CsaAxialFactors NullFactors
		{
			get
			{
				return _nullFactors ?? (_nullFactors = new CsaAxialFactors(1.0f));
			}
		}

		internal static CsaAxialFactors MultiPlyFactorsInstance
		{
			get
			{
				return _multiPlyFactors ?? (_multiPlyFactors = new CsaAxialFactors(0.6f));
			}
		}
	}
}
