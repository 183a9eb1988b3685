using System;
using System.Collections.Generic;
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Parts;
using LormeNix.Pieces;
using LormeNix.TrussBase;
using LormeNix.TrussHelper;
using Xunit;

namespace Suite.Tests
{
    using Member = LormeNix.Pieces.Member;

    /// <summary>
    /// Truss helper base (part 299, in LormeNix.TrussHelper.dll): the drawing job's member polygon and
    /// metal-web style, as a plug-in's helper inherits it (part 189's helper is not yet in the build).
    /// </summary>
    public class AlmedexTrussHelpersTests
    {
        [Fact]
        public void MemberPolygonAndPosiStyleComeFromTheMetalWebOrTheMember()
        {
            var helper = new PlugInHelper();

            var metalWeb = new MetalWebMember();
            metalWeb.Initialize();
            metalWeb.PosiStyle = PosiStyle.FULL_POSI;
            metalWeb.PosiInfo = new PosiInfo();
            helper.GetMemberPolygonAndPosiStrutInfo(metalWeb, out Polygon2D polygon, out PosiStyle style);
            Assert.Equal(PosiStyle.FULL_POSI, style);
            Assert.Same(metalWeb.PosiInfo.poly, polygon);

            var wood = new WoodMember();
            helper.GetMemberPolygonAndPosiStrutInfo(wood, out polygon, out style);
            Assert.Equal(PosiStyle.Undefined, style);
            Assert.Same(wood.Polygon, polygon);

            helper.GetMemberPolygonAndPosiStrutInfo(null, out polygon, out style);
            Assert.Equal(PosiStyle.Undefined, style);
            Assert.Null(polygon);
        }

        // The members a plug-in must give; the job above uses none of them.
        private sealed class PlugInHelper : AlmedexTrussHelpers
        {
            public override void GetCommonMaterials(ITruss truss, out IMaterial topChordMaterial, out IMaterial bottomChordMaterial, out IMaterial webMaterial, out IMaterial otherMaterial) { throw new NotSupportedException(); }
            public override List<int> GetMemberPlies(ITruss truss, IMember member) { throw new NotSupportedException(); }
            public override List<int> GetPlatePlies(ITruss truss, IPlatedConnection plate) { throw new NotSupportedException(); }
            public override IList<int> CalculateSetupJoints(IList<ITruss> trussList) { throw new NotSupportedException(); }
            public override bool DoMembersOverlap(IMember member1, IMember member2, out Polygon2D overlapPoly) { throw new NotSupportedException(); }
            public override float GetOverallTrussHeight(ITruss truss) { throw new NotSupportedException(); }
            public override float GetTrussHeight(ITruss truss) { throw new NotSupportedException(); }
            public override float GetTrussWeight(ITruss truss) { throw new NotSupportedException(); }
            public override List<DeflectionCase> GetAvailableLoadCombinationTemplates(int buildingClass, int buildingCode, int structuralApplication, bool trusses, DeflectionCriteria deflectionCriteria, int buildingCodeType) { throw new NotSupportedException(); }
            public override void ReconcileDeflectionLimitsWithBuildingCodes(List<DeflectionLimits> deflectionLimits, int buildingCode, int structuralApplication, bool trusses, DeflectionCriteria deflectionCriteria, int buildingCodeType) { throw new NotSupportedException(); }
            public override int GetMemberQuantity(ITruss truss, TrussHelperMemberCountOption whichMembers) { throw new NotSupportedException(); }
            public override byte CalculateEndVerticalQty(ITrussPieces pieces) { throw new NotSupportedException(); }
            public override byte GetSplices(ITruss truss, TrussHelperMemberCountOption trussOption) { throw new NotSupportedException(); }
            public override Polygon2D CalculateMitredPolygon(ITruss truss, Member member, bool includeMitre) { throw new NotSupportedException(); }
            public override IProductionInformation GetTrussProductionInformation(ITruss truss, int selectedQuantity = -1) { throw new NotSupportedException(); }
            public override IInformation GetTrussInformation(ITruss truss, int selectedQuantity = -1) { throw new NotSupportedException(); }
        }
    }
}
