using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.ModeledTruss
{
	/// <summary>
	/// Infill settings for one interior area of a truss, bounded by Boundary. Nullable members let
	/// a value be left unset rather than forced to false or zero.
	/// </summary>
	public interface IInfill
	{
		/// <summary>Interior areas are defined by Polygons.</summary>
		Polygon2D Boundary { get; }

		/// <summary>Builds the web orientation of the structure for the specified area on the truss.The default is Auto.</summary>		
		InfillMethod InfillMethod { get; }

		/// <summary>Indicates whether or not studs will be included within the panel.</summary>
		bool? IncludeStuds { get; }

		/// <summary>
		/// Indicates whether or not diagonals will be included within the panel.
		/// </summary>
		bool? IncludeDiagonals { get; }

		/// <summary>
		/// Indicates whether to add Cobra members within this panel. These members cannot be removed using the Remove or Delete commands
		/// </summary>
		bool? IncludeLetInMembers { get; }
		/// <summary>
		/// Shortest stud the infill keeps, in the length unit used by the rest of this area's
		/// geometry.
		/// </summary>
		float MinimumStudLength { get; }
		bool? RespectAtticRoom { get; }
		SheathArea SheathArea { get; }
		float CladdingWeight { get; }
		int SheathPlys { get; }
		IMaterial LouverBlockMaterial { get; }
		IMaterial SheathingMaterial { get; }
		/// <summary>
		/// The material, the consider list and the ply count together describe the sheathing
		/// applied over SheathArea.
		/// </summary>
		IConsiderList SheathingMaterialConsiderList { get; }

		/// <summary>Indicates whether diagonals are evenly spaced.</summary>
		int? DiagonalSpacing { get; }

		/// <summary>Indicates when using a result of X See Also X Diagonal geometry solution that will cause the diagonals in the truss to significantly change alignment that diagonal webs maintain truss webbing integrity and not change alignment when diagonals are edited. The default is FALSE. This property is under the following conditions if the Include Diagonals attribute is FALSE.</summary>
		bool? MaintainWebbing { get; }

		/// <summary>Indicates whether spacing the stud using the vertical distance or the horizontal distance.</summary>
		SpacingMethod SpacingMethod { get; }

		/// <summary>Indicates the method of starting stud placement. The default is Edge Of Area.The argument must be on of the following: Edge Of Area Maintain Spacing. Truss Centerline. Setting this attribute to Edge Of Area indicates that studs should be placed according to a global maximum spacing.Thus, studs could have different termination points and different spacings.Setting this attribute to Maintain Spacing indicates that studs should be placed according to that area's maximum spacing. This method is known as "set spacing mode.Setting the attribute to Truss Centerline indicates that a stud will be placed at the truss center line and placed as if they were common spaced studs. There will be no other stud placed inside the boundary of this panel.This method is known as "truss centerline spacing" mode.</summary>
		HorizontalStudSpacingMethod HorizontalStudSpacingMethod { get; }

		/// <summary>
		/// Indicates if calculated studs should roll to the next termination point even when they can be placed at the current termination point. The default is False.
		/// </summary>
		InfillStudOrientation? StudOrientation { get; }
		/// <summary>
		/// Nullable start and end positions for horizontal studs; null leaves placement to the
		/// area's defaults.
		/// </summary>
		float? HorizontalStudStart { get; }
		float? HorizontalStudEnd { get; }
		InfillContinuousStudDirection? ContinuousDirection { get; }
		bool? ContinuousKingStud { get; }
		/// <summary>
		/// Vertical and horizontal spacing are separate values, so changing one never changes the
		/// other.
		/// </summary>
		float? VerticalStudSpacing { get; }
		float? HorizontalStudSpacing { get; }

		/// <summary>Indicates if infill structural vertical studs should be designed.</summary>
		bool? StructuralVerticals { get; }

		/// <summary>Indicates if infill structural horizontal studs should be designed.</summary>
		bool? StructuralHorizontals { get; }

		/// <summary>
		/// This material is paired with DefineMemberMaterial, which says whether it is applied.
		/// </summary>
		ITrussMemberMaterial LetInMemberMaterial { get; }
		bool? DefineMemberMaterial { get; }

		//Cobra Let in properties
		float? LetInMemberOffset { get; }
		/// <summary>
		/// Left and right starts are separate values; SpecifiedStart is read together with
		/// MeasureSpecifiedStartFromLeft to know which end it is measured from.
		/// </summary>
		float? LeftStudStart { get; }
		float? RightStudStart { get; }
		float? SpecifiedStart { get; }
		bool? MeasureSpecifiedStartFromLeft { get; }
		float? StudSpacing { get; }
		/// <summary>
		/// Butt cut and the extensions are nullable, so null means unset and is distinct from zero.
		/// </summary>
		float? ButtCut { get; }
		float? LeftExtension { get; }
		float? RightExtension { get; }
		InfillPartialGableStyle? PartialGableStyle { get; }
		/// <summary>
		/// Louver shape settings; the triangular values and the rectangular top location and height
		/// are separate groups of members.
		/// </summary>
		LouverType? LouverType { get; }
		LouverTriangularDefinition? LouverTriangularMethod { get; }
		LouverJustification? LouverJustification { get; }
		float? LouverHorizontalOffset { get; }
		float? LouverWidth { get; }
		float? LouverTriangularHeight { get; }
		bool? HasLouverBlocks { get; }
		bool? StudAroundLouver { get; }
		float? RectangularLouverTopLocation { get; }
		float? RectangularLouverHeight { get; }
		/// <summary>
		/// Outlooker data for this infill area.
		/// </summary>
		IFakeOutlooker FakeOutlooker { get; }

	}
}
