// The infill a floor truss holds over an outline of it (its details' validation hands none yet):
// the outline, and every other setting unset (null) or its kind's default, so the design's own
// defaults fill it.
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.TrussBase;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    [System.Serializable]
    public class FloorTrussInfill : EntityBase, IInfill
    {
        public FloorTrussInfill(Polygon2D boundary)
        {
            Boundary = boundary;
        }

        public override string EntityName => GetType().Name;

        public override string EntityTypeName => GetType().Name;

        public Polygon2D Boundary { get; }

        public InfillMethod InfillMethod => default(InfillMethod);
        public bool? IncludeStuds => default(bool?);
        public bool? IncludeDiagonals => default(bool?);
        public bool? IncludeLetInMembers => default(bool?);
        public float MinimumStudLength => default(float);
        public bool? RespectAtticRoom => default(bool?);
        public SheathArea SheathArea => default(SheathArea);
        public float CladdingWeight => default(float);
        public int SheathPlys => default(int);
        public IMaterial LouverBlockMaterial => default(IMaterial);
        public IMaterial SheathingMaterial => default(IMaterial);
        public IConsiderList SheathingMaterialConsiderList => default(IConsiderList);
        public int? DiagonalSpacing => default(int?);
        public bool? MaintainWebbing => default(bool?);
        public SpacingMethod SpacingMethod => default(SpacingMethod);
        public HorizontalStudSpacingMethod HorizontalStudSpacingMethod => default(HorizontalStudSpacingMethod);
        public InfillStudOrientation? StudOrientation => default(InfillStudOrientation?);
        public float? HorizontalStudStart => default(float?);
        public float? HorizontalStudEnd => default(float?);
        public InfillContinuousStudDirection? ContinuousDirection => default(InfillContinuousStudDirection?);
        public bool? ContinuousKingStud => default(bool?);
        public float? VerticalStudSpacing => default(float?);
        public float? HorizontalStudSpacing => default(float?);
        public bool? StructuralVerticals => default(bool?);
        public bool? StructuralHorizontals => default(bool?);
        public ITrussMemberMaterial LetInMemberMaterial => default(ITrussMemberMaterial);
        public bool? DefineMemberMaterial => default(bool?);
        public float? LetInMemberOffset => default(float?);
        public float? LeftStudStart => default(float?);
        public float? RightStudStart => default(float?);
        public float? SpecifiedStart => default(float?);
        public bool? MeasureSpecifiedStartFromLeft => default(bool?);
        public float? StudSpacing => default(float?);
        public float? ButtCut => default(float?);
        public float? LeftExtension => default(float?);
        public float? RightExtension => default(float?);
        public InfillPartialGableStyle? PartialGableStyle => default(InfillPartialGableStyle?);
        public LouverType? LouverType => default(LouverType?);
        public LouverTriangularDefinition? LouverTriangularMethod => default(LouverTriangularDefinition?);
        public LouverJustification? LouverJustification => default(LouverJustification?);
        public float? LouverHorizontalOffset => default(float?);
        public float? LouverWidth => default(float?);
        public float? LouverTriangularHeight => default(float?);
        public bool? HasLouverBlocks => default(bool?);
        public bool? StudAroundLouver => default(bool?);
        public float? RectangularLouverTopLocation => default(float?);
        public float? RectangularLouverHeight => default(float?);
        public IFakeOutlooker FakeOutlooker => default(IFakeOutlooker);
    }
}
