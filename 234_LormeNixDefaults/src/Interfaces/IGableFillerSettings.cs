/*
 * Declares read-only gable and filler framing settings and the enums they use. These cover stud
 * spacings, vendor consideration lists and materials for vertical and horizontal studs, a gable
 * type, and louvered opening shape and size. There is also one stud-layout group for each gable
 * kind.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Defaults.Interfaces
{
	public interface IGableFillerSettings
	{
		float CalHipStudSpacing { get; }
		IConsiderList ConsiderList { get; }
		IConsiderList ConsiderListHori { get; }
		bool ContKingpost { get; }
		GableStudDirection ContVertorHoriStuds { get; }
		float FillerStudSpacing { get; }
		IGableSettings FlatChordGableSettings { get; }
		/// <summary>
		/// Four separate stud-layout groups are kept here: general, flat chord, horizontal and
		/// valley gables.
		/// </summary>
		IGableSettings GableSettings { get; }
		GableType GableType { get; }
		bool HoriGable { get; }
		string HoriStudLabel { get; }
		IGableSettings HorizontalGableSettings { get; }
		IMaterial Material { get; }
		IMaterial MaterialHori { get; }
		/// <summary>
		/// RectOrTri and WidthOrHeight hold the louvered gable's shape and direction as enums, not
		/// booleans.
		/// </summary>
		LouveredGableMethod RectOrTri { get; }
		float RectWidth { get; }
		SpacingMethod SpacingMethod { get; }
		bool StructuralNoncontStuds { get; }
		float TriHeight { get; }
		float TriWidth { get; }
		IGableSettings ValleyGableSettings { get; }
		LouveredGableDirection WidthOrHeight { get; }
	}

	public enum ButtCutSource
	{
		Basics,
		Default
	}

	public enum GableStudDirection
	{
		Vertical,
		Horizontal
	}

	public enum GableType
	{
		NoGable,
		Normal,
		Structural,
		LouveredNormal,
		LouveredStructural
	}
	public interface IGableSettings
	{
		float MinimumStudLength { get; }
		int SquareCutGableStuds { get; }
		StudFlow StudFlowDirection { get; }
		float StudSpacing { get; }
	}

	public interface ITrussMaterialSettings
	{
		/// <summary>
		/// This exposes a concrete List, so holders can change the collection through this getter
		/// alone.
		/// </summary>
		System.Collections.Generic.List<LormeNix.MaterialManagement.BusinessEntities.TrussLumberDefaults> TrussLumberDefaultsCollection { get; }
	}

	public enum LouveredGableDirection
	{
		Width,
		Height
	}

	public enum LouveredGableMethod
	{
		Rectangular,
		Triangular
	}

	public enum SpacingMethod
	{
		CenterOfStud,
		BottomOfStud
	}

	/// <summary>
	/// This is the only enum in the file that carries the Serializable attribute.
	/// </summary>
	[System.Serializable]
	public enum StudFlow
	{
		LeftToRight,
		RightToLeft,
		CenterOut,
		OutsideIn,
		PeakOut,
		LouverOut,
		SpecifiedStartLocation,
	}
}
