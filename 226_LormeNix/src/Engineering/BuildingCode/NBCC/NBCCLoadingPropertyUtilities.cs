/*
 * Sorts an NBCC loading-standard property object into Part 4 farm, Part 4 commercial or Part 9
 * residential, mostly by testing its runtime type with is.
 */
using System;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
	public static class NBCCLoadingPropertyUtilities
	{
		public static bool IsLoadingStandardPart4( LoadingStandardPropertiesNBCC prop )
		{
			// Unlike the type tests below, which return false for null, this reads members of
			// prop, so a null argument throws here.
			if( prop.IsPart4Farm || prop.IsPart4Commercial )
				return true;
			else
				return false;
		}

		public static bool IsLoadingStandardPart4Farm(LoadingStandardPropertiesNBCC prop )
		{
			if( prop is NBCCPart4FarmLoadingStandardProperties )
				return true;
			else
				return false;
		}

		public static bool IsLoadingStandardPart4Commercial( LoadingStandardPropertiesNBCC prop )
		{
			if( prop is NBCCPart4CommercialLoadingStandardPropertiesBase )
				return true;
			else
				return false;
		}

		public static bool IsLoadingStandardPart9( LoadingStandardPropertiesNBCC prop )
		{
			if( prop is NBCCPart9ResidentialLoadingStandardPropertiesBase )
				return true;
			else
				return false;
		}

		public static bool IsLoadingStandardPart4Commercial2015( LoadingStandardPropertiesNBCC prop )
		{
			// The && short-circuits, so LoadingStandard is read only when prop is a commercial
			// type.
			return ( IsLoadingStandardPart4Commercial( prop ) && prop.LoadingStandard.Equals( LoadingStandardType.NBCCCommercial2015 ) );
		}
	}
}
