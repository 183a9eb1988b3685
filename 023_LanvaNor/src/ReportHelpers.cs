/*
 * Gathers what the report tables need about one member: its payload, its solution, a pass/fail
 * result and product details looked up once from the member's material ID. The constructor also
 * changes the member it is given, copying hanger results from the solution into the matching
 * supports and writing the product width and depth onto the member's product. Wall and floor
 * components reuse this through subclasses, and the wall one adds the component's position.
 */
using System;
using System.Linq;
using QualaRio.Product;
using AlveRen;
using LanvaNor.Utils;

namespace LanvaNor
{
    public class MemberReportData
    {
        public MemberPayload Member { get; set; }
        public Solution Solution { get; set; }
        /// <summary>
        /// Worked out again on every read. With no solution it fails. If any control exceeds 100
        /// percent allowable it fails (100 passes, 100.5 fails). If at least one control is present
        /// and none exceeds 100, it passes without looking at solution errors. Only with no
        /// controls does it fall back to passing when GetMemberSolutionErrors returns nothing.
        /// </summary>
        public bool PassesAnalysis 
        {
            get
            {
                if (Solution == null)
                {
                    return false;
                }

                foreach (var c in Solution.rawControlValuesColl)
                {
                    var p = c.percentAllowable;
                    if (p > 100)
                    {
                        return false;
                    }
                }

                if (Solution.rawControlValuesColl.Count > 0)
                {
                    return true;
                }

                var errors = SolutionUtils.GetMemberSolutionErrors(Solution);
                return errors.Any() == false;
            }
        }

        /// <summary>
        /// Filled once in the constructor and returned by the accessor methods below. Setting
        /// Member or Solution later does not refresh them.
        /// </summary>
        private string _ProductDisplayString;
        private string _ProductCodeName;
        private string _ProductSeriesText;
        private double _ProductDepth;
        private double _ProductWidth;
        private QualaRio.Product.ProductDataUtils.ProductClassID _ProductClassID;

        public MemberReportData(MemberPayload member, Solution solution, bool bIsUS)
        {
            // update member supports from the solution's hanger outputs
            if (member.horizontalMemberPayload != null && solution != null && solution.horizontalSpanningSolution != null)
            {
                // Each hanger output names the support it belongs to by bearingIndex. Indices at
                // or beyond the support count are skipped rather than indexed.
                foreach (var hangerOutput in solution.horizontalSpanningSolution.hangerOutput)
                {
                    var index = hangerOutput.bearingIndex;
                    if (index < member.horizontalMemberPayload.supportColl.Count)
                    {
                        BearingUtils.UpdateHangerSupport(member.horizontalMemberPayload.supportColl[index], hangerOutput);
                    }
                }
            }

            Member = member;
            Solution = solution;
            // The member is dereferenced here unconditionally, so a null member throws. A missing
            // product falls back to "No product", empty strings, zero sizes and the default class
            // ID.
            var product = ProductDataUtils.GetProduct(member.product.materialID);
            _ProductDisplayString = product == null ? "No product" : product.universalData.displayString;
            _ProductSeriesText = product == null ? "" : product.universalData.seriesText;
            _ProductWidth = product == null ? 0 : product.engineeringUniversalData.width;
            _ProductDepth = product == null ? 0 : product.engineeringUniversalData.depth;
            _ProductClassID = product == null ? default(ProductDataUtils.ProductClassID) : (ProductDataUtils.ProductClassID)product.universalData.classId;
            _ProductCodeName = "";
            if (product != null)
            {
                // bIsUS decides which locale's code name is taken. When no locale entry matches,
                // the code name stays empty.
                var locale = bIsUS ? BCCalcProductEnumProto.BCLocaleType.kUscodeName : BCCalcProductEnumProto.BCLocaleType.kEuroCodeName;
                var engUniversalData = product.engineeringLocaleDataList.FirstOrDefault(x => x.localeId == locale);
                _ProductCodeName = engUniversalData != null ? engUniversalData.codeName : "";
            }
            // A zero width, including the no-product case, leaves the member's existing width and
            // depth untouched. Depth is copied only together with a non-zero width.
            if (ProductWidth() != 0)
            {
                member.product.productWidth = ProductWidth();
                member.product.productDepth = ProductDepth();
            }
        }

        public string ProductDisplayString() { return _ProductDisplayString; }
        public string ProductCodeName() { return _ProductCodeName; }
        public string ProductSeriesText() { return _ProductSeriesText; }
        public double ProductDepth() { return _ProductDepth; }
        public double ProductWidth() { return _ProductWidth; }
        public QualaRio.Product.ProductDataUtils.ProductClassID ProductClassID() { return _ProductClassID; }
    }

    public class WallComponentReportData : MemberReportData
    {
        public WallComponentReportData(MemberPayload member, Solution solution, ComponentPosition pos, bool bIsUS)
            : base(member, solution, bIsUS)
        {
            Position = pos;
        }

        public ComponentPosition Position { get; set; }
    }

    public class FloorComponentReportData : MemberReportData
    {
        public FloorComponentReportData(MemberPayload member, Solution solution, bool bIsUS)
            : base(member, solution, bIsUS)
        {
        }
    }
}
