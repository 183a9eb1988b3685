using System;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectorSelectionEngine.Interfaces;
using Xunit;

namespace Suite.Tests
{
    public class ConnectionDesignInterfacesTests
    {
        // A supporting member of another class than the payload's own.
        private sealed class OtherSupportingMember : ISupportingMember
        {
            public SupportingMemberType Type { get; set; }
            public SupportingMemberShape Category { get; set; }
            public SupportingMaterialType MaterialType { get; set; }
            public float WidthSinglePly { get; set; }
            public float Depth { get; set; }
            public int Plies { get; set; }
            public float Slope { get; set; }
            public ISupportingMemberProperties SupportingMemberProperties => null;
        }

        [Fact]
        public void ConnectorRequestIsGeometryOnlyUntilAMemberCarriesADownwardLoad()
        {
            IInputDesignProblem problem = ConnectionSelectionPayloadObjectFactory.NewInputDesignProblem(DesignMethodology.ASD, Region.UnitedStates, ConnectorType.Hanger);
            ISupportedMember joist = ConnectionSelectionPayloadObjectFactory.NewSupportedMember(SupportedMemberType.RafterOrJoist, SupportedMemberShape.IShape, SupportedMaterialType.LVL, 1.75f, 11.875f);
            problem.SupportedMembers.Add(joist);

            Assert.IsAssignableFrom<ISupportedIShapeMemberProperties>(joist.SupportedMemberProperties);
            Assert.Equal(1, joist.Plies);
            Assert.NotNull(problem.SupportingMember);
            Assert.Equal(ConnectorGroup.All, problem.ConnectorGroup);
            Assert.True(((InputDesignProblem)problem).GeometryOnly);
            joist.DownwardLoad = 850f;
            Assert.False(((InputDesignProblem)problem).GeometryOnly);
            Assert.True(SupportedMaterialType.Unknown.IsEwp());
            Assert.False(SupportedMaterialType.Unknown.IsTimber());
        }

        [Fact]
        public void MaterialAndMemberClassesFollowTheirOwnLists()
        {
            // Sawn timber is not engineered, and the supporting overloads split the same way.
            Assert.True(SupportedMaterialType.SPF.IsTimber());
            Assert.False(SupportedMaterialType.SPF.IsEwp());
            Assert.True(SupportingMaterialType.Glulam.IsEwp());
            Assert.False(SupportingMaterialType.Glulam.IsTimber());
            Assert.True(SupportingMaterialType.Unknown.IsEwp());
            // A value outside both lists is neither.
            Assert.False(((SupportedMaterialType)42).IsTimber());
            Assert.False(((SupportedMaterialType)42).IsEwp());
            // The truss-member sets differ between the two member enums.
            Assert.True(SupportingMemberType.CantileverTruss.IsTrussMember());
            Assert.True(SupportedMemberType.StackingTruss.IsTrussMember());
            Assert.True(SupportedMemberType.StackingTrussWithUplift.IsTrussMember());
            Assert.False(SupportingMemberType.TrussTopChord.IsTrussMember());
            Assert.False(SupportedMemberType.RafterOrJoist.IsTrussMember());
        }

        [Fact]
        public void ShapePropertiesFollowTypeAndShape()
        {
            // Only an I-shaped RafterOrJoist gets them when built; setting the shape later adds them
            // for any type, keeps them (and their values) for I-shape, and drops them otherwise.
            ISupportedMember beam = ConnectionSelectionPayloadObjectFactory.NewSupportedMember(SupportedMemberType.Beam, SupportedMemberShape.IShape, SupportedMaterialType.LVL, 1.75f, 11.875f);
            Assert.Null(beam.SupportedMemberProperties);
            beam.Category = SupportedMemberShape.IShape;
            var properties = (ISupportedIShapeMemberProperties)beam.SupportedMemberProperties;
            properties.WebThickness = 0.375f;
            beam.Category = SupportedMemberShape.IShape;
            Assert.Same(properties, beam.SupportedMemberProperties);
            Assert.Equal(0.375f, ((ISupportedIShapeMemberProperties)beam.SupportedMemberProperties).WebThickness);
            beam.Category = SupportedMemberShape.Rectangular;
            Assert.Null(beam.SupportedMemberProperties);

            // A supporting member gets them only as an I-shaped GirderOrBeam, and never later.
            ISupportingMember girder = ConnectionSelectionPayloadObjectFactory.NewSupportingMember(SupportingMemberType.GirderOrBeam, SupportingMemberShape.IShape, SupportingMaterialType.LVL, 3.5f, 16f);
            Assert.IsAssignableFrom<ISupportingIShapeMemberProperties>(girder.SupportingMemberProperties);
            ISupportingMember header = ConnectionSelectionPayloadObjectFactory.NewSupportingMember(SupportingMemberType.Beam, SupportingMemberShape.Rectangular, SupportingMaterialType.SPF, 1.5f, 9.25f);
            header.Type = SupportingMemberType.GirderOrBeam;
            header.Category = SupportingMemberShape.IShape;
            Assert.Null(header.SupportingMemberProperties);
        }

        [Fact]
        public void RequestMembersMustBeThePayloadsOwnClasses()
        {
            IInputDesignProblem problem = ConnectionSelectionPayloadObjectFactory.NewInputDesignProblem(DesignMethodology.LSD, Region.Canada, ConnectorType.Hanger);
            Assert.Throws<InvalidCastException>(() => problem.SupportingMember = new OtherSupportingMember());
            problem.SupportingMember = null;
            Assert.Null(problem.SupportingMember);

            // An upward load alone also makes the request more than geometry.
            ISupportedMember joist = ConnectionSelectionPayloadObjectFactory.NewSupportedMember(SupportedMemberType.RafterOrJoist, SupportedMemberShape.Rectangular, SupportedMaterialType.SPF, 1.5f, 9.25f);
            joist.UpwardLoad = 120f;
            problem.SupportedMembers.Add(joist);
            Assert.False(((InputDesignProblem)problem).GeometryOnly);
        }
    }
}
