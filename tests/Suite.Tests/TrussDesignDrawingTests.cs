using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Engineering;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.TrussBase;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// What part 215's truss design drawing rests on beside a truss's elevation: the warning of
    /// members whose lumber is not of the truss's thickness, and member labels kept off each other.
    /// </summary>
    public class TrussDesignDrawingTests
    {
        static IMemberMaterial Material(string name, float width)
            => TrussOnlyImporterTests.Stub<IMemberMaterial>.Of(new Dictionary<string, object> { ["Name"] = name, ["Width"] = width });

        // A design whose members are of the materials given (a member is its piece).
        static IDesignTruss Design(params IMemberMaterial[] materials)
        {
            ITrussMember[] members = materials.Select(m => TrussOnlyImporterTests.Stub<ITrussMember>.Of(new Dictionary<string, object> { ["Material"] = m })).ToArray();
            var pieces = TrussOnlyImporterTests.Stub<ITrussPieces>.Of(new Dictionary<string, object>
            {
                ["Members"] = TrussOnlyImporterTests.Stub<IMemberPieces>.Of(new Dictionary<string, object> { ["AllPieces"] = members }),
            });
            return TrussOnlyImporterTests.Stub<IDesignTruss>.Of(new Dictionary<string, object> { ["Pieces"] = pieces });
        }

        [Fact]
        public void The_materials_thinner_or_thicker_than_most_of_the_trusss_members_are_named_once()
        {
            IMemberMaterial spf = Material("2x4 SPF #2", 1.5f), sp = Material("2x6 SP #1", 1.5f), lvl = Material("1.75x11 LVL", 1.75f);

            Assert.True(TrussDesignEngineUtility.HasInconsistentMaterialThickness(Design(spf, spf, sp, lvl, lvl, spf), out List<string> different));
            Assert.Equal(new[] { "1.75x11 LVL" }, different);

            Assert.False(TrussDesignEngineUtility.HasInconsistentMaterialThickness(Design(spf, sp), out different));
            Assert.Empty(different);
        }

        static GroupPrimitive Label(PointF at)
        {
            var group = new GroupPrimitive(Guid.NewGuid());
            group.Primitives.Add(new TextString(Mask.MinusOne, 6f, at, "W1", 0f, FontStyle.Regular, TextJustificationStyles.Center, true, TextString.DefaultFontName));
            return group;
        }

        [Fact]
        public void A_label_over_another_slides_along_its_member_until_clear_and_one_that_cannot_stays()
        {
            // Two webs labelled at the same place: the second moves along its 120 long member.
            GroupPrimitive first = Label(new PointF(60, 0)), second = Label(new PointF(60, 0)), third = Label(new PointF(60, 0));
            var labels = new List<ICauseTextCollision>
            {
                new MemberLabelCollisionObject(first, new LineSeg(new FPoint(0, 0), new FPoint(120, 0)), new FPoint(60, 0)),
                new MemberLabelCollisionObject(second, new LineSeg(new FPoint(0, 0), new FPoint(120, 0)), new FPoint(60, 0)),
                // A member too short to carry its label clear of the others.
                new MemberLabelCollisionObject(third, new LineSeg(new FPoint(59, 0), new FPoint(61, 0)), new FPoint(60, 0)),
            };

            MemberLabelCollisionObject.RunCollision(labels);

            Assert.Equal(new PointF(60, 0), first.Primitives.OfType<TextString>().Single().Location);
            Assert.False(labels[1].Bounds.IntersectsWith(labels[0].Bounds));
            Assert.Equal(0f, second.Primitives.OfType<TextString>().Single().Location.Y);
            Assert.Equal(new PointF(60, 0), third.Primitives.OfType<TextString>().Single().Location);
        }
    }
}
