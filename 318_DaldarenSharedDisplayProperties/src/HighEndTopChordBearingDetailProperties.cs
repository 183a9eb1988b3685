/*
 * Defines the high-end top-chord bearing detail model on top of TopChordBearingDetailProperties.
 * It adds only copying, type-aware comparison and deserialization.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using LormeNix.Foundation.Units;


namespace Daldaren.Shared.DisplayProperties
{
	[System.Serializable()]
	public class HighEndTopChordBearingDetailProperties : TopChordBearingDetailProperties
	{
		public HighEndTopChordBearingDetailProperties()
		{
			InitializeDefaultValues();
		}

		/// <summary>
		/// Builds the end detail in one step from the data and block material, and does not call
		/// InitializeDefaultValues.
		/// </summary>
		public HighEndTopChordBearingDetailProperties( IRoofPosiStrutTopChordBearingData data, Daldaren.Materials.NonDesignMaterialSelection blockMaterial )
		{
			EndDetailProps = TopChordEndDetailProperties.New_FromTopChordEndInterface( data, blockMaterial );
		}

		public HighEndTopChordBearingDetailProperties( HighEndTopChordBearingDetailProperties src )
			: base( src )
		{
		}

		public override IRoofTrussDetailProperty Copy()
		{
			return new HighEndTopChordBearingDetailProperties( this );
		}

		/// <summary>
		/// Equal only to another high-end top-chord model whose base values match.
		/// </summary>
		private protected override bool SameProperties( TopChordBearingDetailProperties other )
		{
			return other is HighEndTopChordBearingDetailProperties && base.SameProperties( other );
		}

		public override void InitializeDefaultValues()
		{
			base.InitializeDefaultValues();
		}

		protected HighEndTopChordBearingDetailProperties( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
		}
	}
}
