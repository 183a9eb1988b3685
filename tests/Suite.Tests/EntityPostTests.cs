using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Daldaren.Entity;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared;
using Daldaren.Shared.MemberClassifications;
using EntityPost;
using Xunit;

namespace Suite.Tests
{
    // The adjustable post's top plate (part 200, EntityPost.dll).
    public sealed class EntityPostTests
    {
        // A label as a labeller attaches it: an entity with a name and a text.
        private sealed class PlateLabel : EntityBase, ILabel
        {
            public override string EntityName => "TP-1";
            public override string EntityTypeName => "Label";
            public string Text { get; set; } = "TP";
            // What the concrete pads (part 195) ask of their labels; the plate's label is not moved.
            public Mask Mask { get; set; }
            public Mask ColorMask { get; set; }
            public ILabel CreateCopy(IEntityLabel owner) => throw new NotSupportedException();
            public void CreateLocation() => throw new NotSupportedException();
            public void TransformLocation(Daldaren.Geometry.ITransform transform) => throw new NotSupportedException();
            public void UpdateAnchor() => throw new NotSupportedException();
            public void RotateLocation(Daldaren.Geometry.FPoint fixedPoint, Daldaren.Geometry.FPoint oldPoint, Daldaren.Geometry.FPoint newPoint) { }
            // What the dimensions (part 196) ask of their labels; the plate's label is not placed.
            public Daldaren.Geometry.FPoint Location => default(Daldaren.Geometry.FPoint);
            public Daldaren.Geometry.FPoint Anchor => default(Daldaren.Geometry.FPoint);
            public float TextAngle { get; set; }
            public Daldaren.Geometry.Polygon4 TextPoly => null;
            public OptiFont Font => null;
            public Daldaren.Shared.DisplayProperties.LabelProperties.HJustification HJust { get; set; }
            public Daldaren.Shared.DisplayProperties.LabelProperties.VJustification VJust { get; set; }
            public Daldaren.Geometry.FPoint LeaderStartPt { get; set; }
            public Daldaren.Geometry.FPoint LeaderEndPt { get; set; }
            public bool ShouldRespectLeaderDistanceCheck { get; set; }
            public System.Drawing.SizeF CalculateWorldTextSize() => throw new NotSupportedException();
            public void SetLocation(Daldaren.Geometry.FPoint location) => throw new NotSupportedException();
            public void UpdateLocation(Daldaren.Geometry.FPoint location) => throw new NotSupportedException();
            public void MoveLocation() => throw new NotSupportedException();
            public void UpdateOrientation(Daldaren.Shared.DisplayProperties.LabelProperties.HJustification h, Daldaren.Shared.DisplayProperties.LabelProperties.VJustification v) => throw new NotSupportedException();
            public void CreateLeader(Daldaren.Geometry.FPoint start, Daldaren.Geometry.FPoint end) => throw new NotSupportedException();
            public bool GeometricTransform(Daldaren.Geometry.ITransform transform) => throw new NotSupportedException();
            public void ResetCache() { }
            public void Draw3D(Daldaren.Shared.DrawingPrimitives.GroupPrimitive group, Daldaren.Geometry.LineSeg3D segment, Daldaren.Geometry.Plane3D plane, out Daldaren.Geometry.Polygon3DImmutable labelPolygon) => throw new NotSupportedException();
            // What the floor trusses (part 006) ask of their labels; the plate's label is not moved.
            public Mask DesignTagMask { get; set; }
            public Mask ConditionTagMask { get; set; }
            public void SetUserEditedColorMask(Enum family, Enum lineID) => throw new NotSupportedException();
            public bool IsPinned => false;
            public void TranslateLocation(Daldaren.Geometry.FPoint oldStart, Daldaren.Geometry.FPoint oldEnd, Daldaren.Geometry.FPoint newStart, Daldaren.Geometry.FPoint newEnd) => throw new NotSupportedException();
            // What the wood wall (part 204) asks of its labels; the plate's label is not placed.
            public IEntityLabel AssociatedEntity { get; set; }
            public SubViewType SubViewCreatedIn { get; set; }
            public void ForceLabelToView(ViewType viewType) => throw new NotSupportedException();
            public Daldaren.Shared.DisplayProperties.LabelSettingsBase LabelSettings => null;
            public string DesignTag { get; set; }
            public Mask ColorMaskDrawn => ColorMask;
            public bool EditedByUser { get; set; }
            public bool LockedFlag { get; set; }
            public bool TextEditable { get; set; }
            public bool SuppressLabels { get; set; }
            public bool ValidLeader => false;
            public void AdjustLeaderEndPoint() => throw new NotSupportedException();
        }

        // A selection of one inventory material, as the post's properties hold it. The material
        // database (its consider lists, keyed by ids from the suite's string table) is not here,
        // so the selection is put together from its parts.
        private static DesignMaterialSelection SelectionOf(Guid materialId)
        {
            var material = (InventoryMaterial)FormatterServices.GetUninitializedObject(typeof(InventoryMaterial));
            Set(material, "id", materialId);
            var spacing = (SpacingDesignSelection)FormatterServices.GetUninitializedObject(typeof(SpacingDesignSelection));
            Set(spacing, "_material", material);
            var selection = (DesignMaterialSelection)FormatterServices.GetUninitializedObject(typeof(DesignMaterialSelection));
            Set(selection, "_spacingDesignSelection", spacing);
            return selection;
        }

        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static Post NewPost(out DesignMaterialSelection secondary)
        {
            secondary = SelectionOf(Guid.NewGuid());
            return new Post { SecondarySolidDesignMaterial = secondary };
        }

        [Fact]
        public void TopPlateTakesThePostsSecondaryMaterialAndReportsAFixing()
        {
            Post post = NewPost(out DesignMaterialSelection secondary);

            var plate = new AdjustablePostTopPlate(post);

            Assert.Same(secondary, plate.Material);
            Assert.Same(post, plate.Parent);
            Assert.Equal(secondary.SelectedInventoryMaterial.ID, ((IFixingMaterialProduct)plate.Product.Product).InventoryMaterialID);
            var data = Assert.IsType<SingleMemberMaterialData>(plate.GetMaterialData(null));
            Assert.Equal(MaterialEntityType.AdjustablePostTopPlate, data.materialListType);
            Assert.Equal(MaterialMemberCategory.SolidMaterialSelection, data.memberCategory);
            Assert.Equal(Daldaren.Member.MemberType.Fixing, data.memberType);
            Assert.Equal("", data.labelText);
            Assert.False(data.skewedEnds);
            Assert.Same(secondary, data.materialSelection);
            Assert.Same(secondary, data.SecondaryMaterialSelection);
        }

        [Fact]
        public void LabelledTopPlateTakesTheLabelsNameAndText()
        {
            var plate = new AdjustablePostTopPlate(NewPost(out _)) { Label = new PlateLabel() };

            Assert.Equal("TP-1", plate.EntityName);
            Assert.Equal("TP", plate.GetMaterialData(null).labelText);
        }

        [Fact]
        public void TopPlateRowIsClassifiedAsAPost()
        {
            var plate = new AdjustablePostTopPlate(NewPost(out _));
            var row = new ModelDataMaterial();

            Assert.Equal(new[] { ModelDataGroup.AdjustablePostTopPlates }, plate.GetSupportedGroups(ViewType.Plan, Guid.Empty).ToArray());
            plate.UpdateData(ModelDataGroup.AdjustablePostTopPlates, new ModelData[] { row });

            Assert.Equal(PostMemberTypes.Posts, Assert.IsType<PostClassification>(row.MbrClassification).MemberType);
        }
    }
}
