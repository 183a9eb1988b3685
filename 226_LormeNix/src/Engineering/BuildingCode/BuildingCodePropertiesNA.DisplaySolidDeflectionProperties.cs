/*
 * Wraps one SolidDeflectionProperties object for a property grid, showing its six live, total and
 * cantilever deflection values as quantities whose allowed range comes from the owning building
 * code. Each getter builds a new DecimalQuantity or Deflection from the stored float plus a min
 * and a max looked up by InputLimit. InputLimit switches first on the kind of solid and then on
 * the Limit member requested. Setters write only the number back, so edits land directly in the
 * instance passed to the constructor. The kind of solid also picks the display category through
 * CategoryName.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Engineering.BuildingCode.Display;

namespace LormeNix.Engineering.BuildingCode;

public abstract partial class BuildingCodePropertiesNA
{
	/// <summary>
	/// Nested in BuildingCodePropertiesNA so it can use the private Limit enum and the private
	/// SolidDeflectionProperties type. Instances come from CreateDisplaySolidDeflectionProperties.
	/// </summary>
	[Serializable]
	private class DisplaySolidDeflectionProperties : DisplayPropertiesBase, ISolidDeflectionDisplayProperties
	{
		/// <summary>
		/// Shared rather than copied: ContainedProperties returns this same object, and every
		/// setter changes it.
		/// </summary>
		private SolidDeflectionProperties _solidDeflectionProperties;

		/// <summary>
		/// Chooses both the category shown and which block of InputRanges supplies the bounds.
		/// </summary>
		private SolidForDeflection _solid;

		/// <summary>
		/// Source of InputRanges. It is read on every getter, so the bounds follow the provider's
		/// current ranges.
		/// </summary>
		private ISolidDeflectionProvider _solidDeflectionProvider;

		/// <summary>
		/// Each DynamicCategorySortHint attribute below names this property by string, so renaming
		/// it means updating those strings. Any solid other than the three listed gets the floor
		/// category, the same as Beam.
		/// </summary>
		private BuildingCodeStrings CategoryName
		{
			get
			{
				switch (_solid)
				{
				case SolidForDeflection.Beam:
					return BuildingCodeStrings.Category_Floor;
				case SolidForDeflection.Header:
					return BuildingCodeStrings.Categories_Header;
				case SolidForDeflection.RoofBeam:
					return BuildingCodeStrings.Category_Roof;
				default:
					return BuildingCodeStrings.Category_Floor;
				}
			}
		}

		/// <summary>
		/// Also named by string in DynamicCategorySortHint. It returns the same value for every
		/// solid.
		/// </summary>
		private int CategorySortHint => 1073741823;

		[Browsable(false)]
		public override string DisplayPropertyName => "_DisplaySolidDeflection";

		[Browsable(false)]
		public override string DisplayPropertyTypeName => "_DisplaySolidDeflection";

		/// <summary>
		/// Exposes the wrapped instance itself. DeflectionsMatch unwraps it from here to compare
		/// values.
		/// </summary>
		[Browsable(false)]
		public ISolidDeflectionProperties ContainedProperties => _solidDeflectionProperties;

		/// <summary>
		/// The SortHint values 10 to 35 order the rows: live ratio, live absolute, cantilever live
		/// ratio, total ratio, total absolute, then cantilever total ratio.
		/// </summary>
		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[LocDisplayName(BuildingCodeStrings.UserDisplayString_0790)]
		[LocDescription(BuildingCodeStrings.UserDisplayString_0782)]
		[SortHint(10)]
		public DecimalQuantity RatioDeflectionLiveLoad
		{
			get
			{
				// For a header, this pairs LiveDeflectionRatio with HeaderLiveLoadMin and
				// HeaderLiveLoadMax as its bounds.
				return new DecimalQuantity(_solidDeflectionProperties.LiveDeflectionRatio, InputLimit(Limit.LLRatioMin), InputLimit(Limit.LLRatioMax));
			}
			set
			{
				// Only the number is kept. The range carried by the incoming quantity is dropped
				// and rebuilt by InputLimit on the next get.
				_solidDeflectionProperties.LiveDeflectionRatio = value.Value;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[LocDisplayName(BuildingCodeStrings.UserDisplayString_0792)]
		[LocDescription(BuildingCodeStrings.UserDisplayString_0784)]
		[SortHint(15)]
		public Deflection AbsoluteDeflectionLiveLoad
		{
			get
			{
				return new Deflection(_solidDeflectionProperties.LiveDeflectionLimit, InputLimit(Limit.LLAbsMin), InputLimit(Limit.LLAbsMax));
			}
			set
			{
				_solidDeflectionProperties.LiveDeflectionLimit = value.Value;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[LocDisplayName(BuildingCodeStrings.UserDisplayString_0786)]
		[LocDescription(BuildingCodeStrings.UserDisplayString_0782)]
		[SortHint(20)]
		public DecimalQuantity RatioDeflectionCantileverLiveLoad
		{
			get
			{
				return new DecimalQuantity(_solidDeflectionProperties.LiveCantileverDeflectionRatio, InputLimit(Limit.LLCantileverRatioMin), InputLimit(Limit.LLCantileverRatioMax));
			}
			set
			{
				_solidDeflectionProperties.LiveCantileverDeflectionRatio = value.Value;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[LocDisplayName(BuildingCodeStrings.UserDisplayString_0794)]
		[LocDescription(BuildingCodeStrings.UserDisplayString_0782)]
		[SortHint(25)]
		public DecimalQuantity RatioDeflectionTotalLoad
		{
			get
			{
				return new DecimalQuantity(_solidDeflectionProperties.TotalDeflectionRatio, InputLimit(Limit.TLRatioMin), InputLimit(Limit.TLRatioMax));
			}
			set
			{
				_solidDeflectionProperties.TotalDeflectionRatio = value.Value;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[LocDisplayName(BuildingCodeStrings.UserDisplayString_0796)]
		[LocDescription(BuildingCodeStrings.UserDisplayString_0784)]
		[SortHint(30)]
		public Deflection AbsoluteDeflectionTotalLoad
		{
			get
			{
				return new Deflection(_solidDeflectionProperties.TotalDeflectionLimit, InputLimit(Limit.TLAbsMin), InputLimit(Limit.TLAbsMax));
			}
			set
			{
				_solidDeflectionProperties.TotalDeflectionLimit = value.Value;
			}
		}

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[LocDisplayName(BuildingCodeStrings.UserDisplayString_0787)]
		[LocDescription(BuildingCodeStrings.UserDisplayString_0782)]
		[SortHint(35)]
		public DecimalQuantity RatioDeflectionCantileverTotalLoad
		{
			get
			{
				return new DecimalQuantity(_solidDeflectionProperties.TotalCantileverlDeflectionRatio, InputLimit(Limit.TLCantileverRatioMin), InputLimit(Limit.TLCantileverRatioMax));
			}
			set
			{
				_solidDeflectionProperties.TotalCantileverlDeflectionRatio = value.Value;
			}
		}

		/// <summary>
		/// props must be a SolidDeflectionProperties, as made by CreateSolidDeflectionProperties;
		/// any other implementation makes the cast throw InvalidCastException. The cast keeps the
		/// reference, so no copy is taken.
		/// </summary>
		internal DisplaySolidDeflectionProperties(SolidForDeflection s, ISolidDeflectionProperties props, ISolidDeflectionProvider b)
		{
			_solid = s;
			_solidDeflectionProvider = b;
			_solidDeflectionProperties = (SolidDeflectionProperties)(object)props;
		}

		/// <summary>
		/// Maps a Limit to one bound in the provider's InputRanges, choosing the floor-beam, header
		/// or roof block by _solid. Each call reads InputRanges again.
		/// </summary>
		private float InputLimit(Limit limit)
		{
			switch (_solid)
			{
			// Floor beams are the only solid with cases of their own for the allowable-cantilever
			// and cantilever-ratio limits.
			case SolidForDeflection.Beam:
				switch (limit)
				{
				case Limit.LLAbsMin:
					return _solidDeflectionProvider.InputRanges.FBLiveLoadLimitMin;
				case Limit.LLAbsMax:
					return _solidDeflectionProvider.InputRanges.FBLiveLoadLimitMax;
				case Limit.LLRatioMin:
					return _solidDeflectionProvider.InputRanges.FBLiveLoadMin;
				case Limit.LLRatioMax:
					return _solidDeflectionProvider.InputRanges.FBLiveLoadMax;
				case Limit.TLAbsMin:
					return _solidDeflectionProvider.InputRanges.FBTotalLoadLimitMin;
				case Limit.TLAbsMax:
					return _solidDeflectionProvider.InputRanges.FBTotalLoadLimitMax;
				case Limit.ADAbsMin:
					return _solidDeflectionProvider.InputRanges.FBAllowableCantileverDeflectionMin;
				case Limit.ADAbsMax:
					return _solidDeflectionProvider.InputRanges.FBAllowableCantileverDeflectionMax;
				case Limit.TLRatioMax:
					return _solidDeflectionProvider.InputRanges.FBTotalLoadMax;
				case Limit.LLCantileverRatioMax:
					return _solidDeflectionProvider.InputRanges.FBCantileverLiveLoadMax;
				case Limit.LLCantileverRatioMin:
					return _solidDeflectionProvider.InputRanges.FBCantileverLiveLoadMin;
				case Limit.TLCantileverRatioMin:
					return _solidDeflectionProvider.InputRanges.FBCantileverTotalLoadMin;
				case Limit.TLCantileverRatioMax:
					return _solidDeflectionProvider.InputRanges.FBCantileverTotalLoadMax;
				// TLRatioMin has no case of its own and is served here.
				default:
					return _solidDeflectionProvider.InputRanges.FBTotalLoadMin;
				}
			case SolidForDeflection.Header:
				switch (limit)
				{
				case Limit.LLAbsMin:
					return _solidDeflectionProvider.InputRanges.HeaderLiveLoadLimitMin;
				case Limit.LLAbsMax:
					return _solidDeflectionProvider.InputRanges.HeaderLiveLoadLimitMax;
				case Limit.LLRatioMin:
					return _solidDeflectionProvider.InputRanges.HeaderLiveLoadMin;
				case Limit.LLRatioMax:
					return _solidDeflectionProvider.InputRanges.HeaderLiveLoadMax;
				case Limit.TLAbsMin:
					return _solidDeflectionProvider.InputRanges.HeaderTotalLoadLimitMin;
				case Limit.TLAbsMax:
					return _solidDeflectionProvider.InputRanges.HeaderTotalLoadLimitMax;
				case Limit.TLRatioMax:
					return _solidDeflectionProvider.InputRanges.HeaderTotalLoadMax;
				// Any Limit not listed above, TLRatioMin among them, returns the header total-load
				// minimum.
				default:
					return _solidDeflectionProvider.InputRanges.HeaderTotalLoadMin;
				}
			case SolidForDeflection.RoofBeam:
				switch (limit)
				{
				case Limit.LLAbsMin:
					return _solidDeflectionProvider.InputRanges.RoofLiveLoadLimitMin;
				case Limit.LLAbsMax:
					return _solidDeflectionProvider.InputRanges.RoofLiveLoadLimitMax;
				case Limit.LLRatioMin:
					return _solidDeflectionProvider.InputRanges.RoofLiveLoadMin;
				case Limit.LLRatioMax:
					return _solidDeflectionProvider.InputRanges.RoofLiveLoadMax;
				case Limit.TLAbsMin:
					return _solidDeflectionProvider.InputRanges.RoofTotalLoadLimitMin;
				case Limit.TLAbsMax:
					return _solidDeflectionProvider.InputRanges.RoofTotalLoadLimitMax;
				case Limit.TLRatioMax:
					return _solidDeflectionProvider.InputRanges.RoofTotalLoadMax;
				// Any Limit not listed above returns the roof total-load minimum.
				default:
					return _solidDeflectionProvider.InputRanges.RoofTotalLoadMin;
				}
			// An unknown solid gets the roof total-load minimum, whatever limit is requested.
			default:
				return _solidDeflectionProvider.InputRanges.RoofTotalLoadMin;
			}
		}
	}
}
