using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LormeNix.EngineeringApp;
using LormeNix.FabricatedItems;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Integration.Production;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Fabricated items (243), pieces (089), production sorting (173) and engineering-app
    /// settings (237).
    /// </summary>
    public class PiecesTests
    {
        public PiecesTests()
        {
            // The geometry tolerances are read through the unit system, which the program starts first.
            if (UnitsAPI.Instance.InternalUnits == null)
                UnitsAPI.Instance.SetInternalUnits(InternalUnits.Metric);
        }

        private sealed class Web : IMetalWeb
        {
            public Guid Id { get; } = Guid.NewGuid();
            public Guid MaterialCategoriesId => Guid.Empty;
            public MaterialClassType MaterialClassType => MaterialClassType.Posi;
            public bool IsComposite => false;
            public bool IsUserdefined => false;
            public LormeNix.Materials.Common.MaterialKey Key => new LormeNix.Materials.Common.MaterialKey(MaterialCategoriesId, Id);
            public LormeNix.Materials.Common.MaterialKey MaterialKey => Key;
            public string Name => "W1";
            public string OriginalName => "W1";
            public string Description => "";
            public bool IsObsolete => false;
            public PointF[] Polygon { get; set; }
            public float Depth => 0f;
        }

        private static PosiInfo Posi(Location side)
        {
            var posi = new PosiInfo
            {
                PosiMaterial = new Web { Polygon = new[] { new PointF(0, 0), new PointF(10, 0), new PointF(10, 2) } },
                Position = new Point2D(100, 50)
            };
            posi.topSide = side;
            return posi;
        }

        private static void AssertOutline(Polygon2D poly, params float[] xy)
        {
            Assert.Equal(xy.Length / 2, poly.Count);
            for (int i = 0; i < poly.Count; i++)
            {
                Assert.Equal(xy[2 * i], poly[i].X, 3);
                Assert.Equal(xy[2 * i + 1], poly[i].Y, 3);
            }
        }

        [Fact]
        public void PosiOutlineFollowsSideAngleAndMaterial()
        {
            AssertOutline(Posi(Location.BOTTOM).poly, 100, 50, 90, 50, 90, 52);
            PosiInfo top = Posi(Location.TOP);
            AssertOutline(top.poly, 100, 50, 110, 50, 110, 52);
            // A quarter turn (radians) about Position.
            top.ChordAngle = (float)(Math.PI / 2);
            AssertOutline(top.poly, 100, 50, 100, 60, 98, 60);
            Assert.Empty(new PosiInfo().poly);
        }

        [Fact]
        public void PosiCopyTakesTheOutlineAndIgnoresNullOrItself()
        {
            PosiInfo source = Posi(Location.TOP);
            var copy = new PosiInfo();
            copy.Copy(source);
            AssertOutline(copy.poly, 100, 50, 110, 50, 110, 52);
            Assert.Same(source.PosiMaterial, copy.PosiMaterial);
            copy.Copy(null);
            copy.Copy(copy);
            Assert.Equal(Location.TOP, copy.topSide);
            // Initialize drops the material, so the outline is empty again.
            copy.Initialize();
            Assert.Empty(copy.poly);
        }

        [Fact]
        public void UniqueItemsSkipDuplicatesAndReplaceOnSet()
        {
            var list = new ListOfUniqueItems<int>();
            list.Add(1);
            list.Add(2);
            list.Add(1);
            Assert.Equal(new[] { 1, 2 }, new[] { list[0], list[1] });
            Assert.Throws<ArgumentOutOfRangeException>(() => list[2]);
            list[0] = 3;
            Assert.Equal(new[] { 3, 2 }, new[] { list[0], list[1] });
            Assert.Throws<ArgumentOutOfRangeException>(() => list[2]);
            list[1] = 3;
            Assert.Equal(new[] { 3, 2 }, new[] { list[0], list[1] });
        }

        [Fact]
        public void UniqueItemsIgnoreSetsPastTheEndAndRemoveOnlyWhatIsThere()
        {
            var list = new ListOfUniqueItems<int>();
            list.Add(1);
            list[1] = 5;
            Assert.Throws<ArgumentOutOfRangeException>(() => list[1]);
            list.Remove(7);
            list.Remove(1);
            Assert.Throws<ArgumentOutOfRangeException>(() => list[0]);
        }

        private sealed class Plank : Piece
        {
            public override string Label => "P1";
            public override IMaterial Material { get; set; }
        }

        [Fact]
        public void PieceWithoutMaterialHasNoKey()
        {
            var piece = new Plank();
            Assert.Null(piece.MaterialKey);
            // No material, no model: the data model is not asked.
            Assert.Null(piece.MaterialModel);
            Assert.Null(piece.MaterialProduct);
        }

        [Fact]
        public void PieceKeyIsTheMaterialsAndItsModelComesFromTheDataModel()
        {
            var web = new MetalWeb();
            var piece = new Plank { Material = web };
            Assert.Equal(web.Key, piece.MaterialKey);
            // The model is read from the data model's cache, which the program registers over its
            // database; unregistered, the first call refuses.
            Assert.Throws<ApplicationException>(() => piece.MaterialModel);
        }

        [Fact]
        public void SortedMemberGroupKeepsTheOrderMembersAreAdded()
        {
            var first = new ProductionSortedMember();
            var second = new ProductionSortedMember();
            var members = new List<IProductionSortedMember>();
            var group = new ProductionSortedMemberGroup(Guid.NewGuid(), "Saw 1", "Saw", members);
            group.AddMember(first);
            group.AddMember(second);
            Assert.Equal(new IProductionSortedMember[] { first, second }, group.Members);
            // The group holds the caller's list, not a copy.
            Assert.Equal(2, members.Count);
            Assert.Throws<NullReferenceException>(() => new ProductionSortedMemberGroup(Guid.Empty, "Saw 1", "Saw", null).AddMember(first));
        }

        [Fact]
        public void BevelSettingsCopyTheThreeTypesAndIgnoreNull()
        {
            var from = new LayoutBevelSettings
            {
                CaliforniaHipTrussBevelType = BevelType.Single,
                JackBevelType = BevelType.Double,
                CornerJackBevelType = BevelType.Complement
            };
            var to = new LayoutBevelSettings();
            to.Copy(from);
            Assert.Equal(new[] { BevelType.Single, BevelType.Double, BevelType.Complement },
                new[] { to.CaliforniaHipTrussBevelType, to.JackBevelType, to.CornerJackBevelType });
            to.Copy(null);
            Assert.Equal(BevelType.Complement, to.CornerJackBevelType);
        }

        [Fact]
        public void EngineeringSettingsCopyTakesEveryBucklingFactorAndSharesNoNestedSettings()
        {
            var from = new EngrInfo { fMinBukLenFactrAlt = 0.5f, fPROPBuklLenFactrAlt = 0.6f, fRROPBuklLenFactrAlt = 0.7f };
            var to = new EngrInfo();
            to.Copy(from);
            Assert.Equal(new[] { 0.5f, 0.6f, 0.7f }, new[] { to.fMinBukLenFactrAlt, to.fPROPBuklLenFactrAlt, to.fRROPBuklLenFactrAlt });

            // Editing the copy's chord modes and panel length table leaves the source as it was.
            to.TopChord.Axial.TensionOnly = 2f;
            to.MaxPanelLengthTable.Table[1.24f][0] = 30f;
            Assert.NotEqual(2f, from.TopChord.Axial.TensionOnly);
            Assert.Equal(32f, from.MaxPanelLengthTable.Table[1.24f][0]);
        }
    }
}
