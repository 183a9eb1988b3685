/*
 * Post-processes the best-product results stored for one member. Each answer is checked against
 * the member's holes and, for multi-ply members with vertical holes, against where concentrated
 * connections sit. A failing product is replaced by the next deeper product of the same series and
 * width from the member's filtered catalogue until one passes. Answers that run out of candidates,
 * or whose next candidate duplicates another answer, are removed from the solution. The report
 * header and member model given to the constructor are shared by every check, while SetSortOrder
 * and RunBestComparer separately rank results under every sort order.
 */
using QualaRio.Connections;
using QualaRio.Holes;
using QualaRio.Models;
using QualaRio.Product;
using BCCalcProductBasicProto;
using AlveRen;
using static AlveRen.AnalysisProblems;
using RenteVio;
using PdfSharpCore.Pdf;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QualaRio.Utils
{
    public class RunBestUtils
    {
        private ReportGeneratedHeader rgh;
        private MemberModel membermodel;
        /// <summary>
        /// A view onto the model's payload, so it always reflects membermodel.
        /// </summary>
        private MemberPayload member { get { return membermodel.Payload; } }

        public RunBestUtils(ReportGeneratedHeader rgh, MemberModel membermodel)
        {
            this.rgh = rgh;
            this.membermodel = membermodel;
        }

        /// <summary>
        /// Works on the solution SolutionUtil finds for this member and edits it in place; nothing
        /// happens when there is no solution or no results.
        /// </summary>
        public void CompleteAnalysis()
        {
            var solution = GetSolution();

            if(solution == null)
            {
                return;
            }

            if(solution.bestSubroutineOutputColl==null || !solution.bestSubroutineOutputColl.Any())
            {
                return;
            }

            List<BCProductData> products = null;

            // Iterating a copy lets rows be removed from the solution's collection inside the
            // loop. Removed rows stay in answers, so they still count in IsProductAlreadyAnAnswer.
            var answers = solution.bestSubroutineOutputColl.ToList();

            foreach (var a in answers)
            {
                // Answers whose product ID is not found are left untouched.
                BCProductData product = ProductDataUtils.GetProduct(a.productID);

                if(product==null)
                {
                    continue;
                }

                // Each pass tries the current product and, on failure, moves to the next deeper
                // sibling; the loop ends when a product passes or none is left.
                do
                {
                    //We can hit a number of answers that do not work.
                    //Holes
                    //Fasteners
                    bool IsGood = ValidateHole(product, a.plies);

                    if(IsGood)
                    {
                        IsGood = ValidateConnection(product, a.plies);
                    }

                    if (IsGood)
                    {
                        // The answer keeps its plies and OCS but switches to the product that
                        // passed.
                        a.productID = product.productId;
                        break;
                    }

                    if (products == null)
                    {
                        // The candidate list is built once, on the first failure, and reused for
                        // later answers.
                        products = GetMemberProducts();
                    }
                    product = GetDeeper(products, product);
                    if (product != null)
                    {
                        // If another answer already covers the deeper product with no more plies
                        // and at least the same OCS, the search ends and this row is dropped
                        // rather than duplicated.
                        if (IsProductAlreadyAnAnswer(product, a.plies, a.OCS, answers))
                        {
                            product = null;
                        }
                    }
                } while (product != null);


                if(product == null)
                {
                    //Delete the Row
                    solution.bestSubroutineOutputColl.Remove(a);
                }
            }


        }



        /// <summary>
        /// The result is read back from cv.percentAllowable after Validate; it starts at 0, and any
        /// value under 100 counts as passing.
        /// </summary>
        private bool ValidateHole(BCProductData product, int plies)
        {
            //Check for holes in members.
            //If hole does not work.  Then try the next larger size.
            ControlValueDO cv = new ControlValueDO();
            cv.complianceType = ControlValueDO.ComplianceTypeEnum.HoleHT;
            cv.percentAllowable = 0.0f;
            HoleValidation holeValidation = new HoleValidation(rgh, membermodel, cv, product, plies);
            holeValidation.Validate();

            return cv.percentAllowable < 100.0f;
        }

        private bool ValidateConnection(BCProductData product, int plies)
        {
            // There is nothing to check unless the member is horizontal with at least one vertical
            // hole; single-ply members also pass.
            if (member.horizontalMemberPayload == null || member.horizontalMemberPayload.holeColl.Count == 0 || 
                !member.horizontalMemberPayload.holeColl.Any(x=>x.orientation== HorizontalMemberPayloadDTO.Hole.HoleOrientationEnum.VERTICAL))
            {
                return true;
            }

            if(plies == 1)
            {
                return true;
            }

            HoleValidation holeValidation = new HoleValidation(rgh, membermodel, null, product, plies);

            ConnectionHelperBase helper = ConnectionHelper.GetHelper(rgh.analysisHeader, membermodel, null);
            // The helper is reset to the candidate product and ply count before connections are
            // computed, so the calculation reflects the candidate rather than the member's current
            // product.
            ConnectionHelper.ResetProduct(helper, member, product.productId, plies);


            ConnectionAlgorithm connectionCalculations = new ConnectionAlgorithm(helper);
            ConnectionPossibilities conCalc = connectionCalculations.Calculate();

            foreach (var cal in conCalc.GetConcentratedConnections())
            {
                double added = 0f;
                if (cal.GetConnections().Any())
                {
                    // The zone around each concentrated connection is widened by its furthest
                    // fastener distance when it has connections.
                    added = cal.GetConnections().Max(x => x.DistanceFurthestFastener());
                }
                var ab = cal.GetLocations(helper.memberLength); //I.e Concentrated Connections limits.
                // A further 1.0·12·0.0254 = 0.3048, one foot in metres, is added on each side.
                // Example: limits (2.0, 2.5) with fasteners 0.1 out give 1.5952 to 2.9048. A
                // vertical hole centred at 3.0 and 0.2 wide spans 2.9 to 3.1, so it overlaps and
                // the product fails.
                var start = ab.Item1 - added - 1.0 * 12.0 * 0.0254;
                var end = ab.Item2 + added + 1.0 * 12.0 * 0.0254;

                var v = member.horizontalMemberPayload.holeColl.Where(x => x.orientation == HorizontalMemberPayloadDTO.Hole.HoleOrientationEnum.VERTICAL);

                foreach (var hole in v)
                {
                    // Each hole spans half its width on either side of the centre that
                    // HoleValidation reports.
                    var fromcenter = holeValidation.GetCenter(hole);
                    var from = fromcenter + hole.width / 2.0f;
                    var fromstart = fromcenter - hole.width / 2.0f;

                    if (RangeUtils.RangeOverlap(start, end, fromstart, from))
                    {
                        return false;
                    }
                }
            }


            return true;
        }


        /// <summary>
        /// Gets a Vertical list of all products for objective function.
        /// </summary>
        private List<BCProductData> GetMemberProducts()
        {
            // ToList makes a new list, so RemoveAll leaves the shared catalogue intact. The ID and
            // depth filters apply only when their lists are non-empty. The ascending-depth order
            // is stable, so equal depths keep catalogue order, and GetDeeper relies on that order.
            List<BCProductData> allProducts = ProductDataHelper.Instance.Product.ToList();

            var inputs = member.horizontalMemberPayload.bestSubroutineInput;

            if (inputs.idColl.Any())
            {
                allProducts.RemoveAll(x => !inputs.idColl.Contains(x.productId));
            }

            if (inputs.depthColl.Any())
            {
                allProducts.RemoveAll(x => !inputs.depthColl.Contains(x.engineeringUniversalData.depth));
            }

            var allOrder = allProducts.OrderBy(x => x.engineeringUniversalData.depth);

            return allOrder.ToList();
        }

        /// <summary>
        /// Returns the shallowest product deeper than original in the same series with width within
        /// 0.001, or null. Because products are sorted by depth, the first match is the next size
        /// up.
        /// </summary>
        private BCProductData GetDeeper(List<BCProductData> products, BCProductData original)
        {
            var deeper = products.Where(x => x.engineeringUniversalData.depth > original.engineeringUniversalData.depth);
            var deeper1 = deeper.Where(x => x.universalData.seriesText == original.universalData.seriesText);
            var deeper2 = deeper1.Where(x => Math.Abs(x.engineeringUniversalData.width - original.engineeringUniversalData.width) < 0.001);
            var deeper3 = deeper2.FirstOrDefault();

            return deeper3;
        }

        /// <summary>
        /// True when some answer for the same product needs no more plies and has at least the
        /// given OCS.
        /// </summary>
        private bool IsProductAlreadyAnAnswer(BCProductData product, int plies, double OCS, List<RenteVio.BestSubroutineOutput> answers)
        {
            if (answers.Where(x=>x.productID ==product.productId).Where(x=>x.plies <= plies && x.OCS >= OCS).Any())
            {
                return true;
            }

            return false;
        }

        private AlveRen.Solution GetSolution()
        {
            return SolutionUtil.GetSolution(rgh, member);
        }


        /// <summary>
        /// Sorts the list once per sort order and records each element's rank at that enum value's
        /// index in its sortOrder. Afterwards every element holds one rank per order, and the list
        /// is left in the last order's sequence. Insert at index (int)e throws
        /// ArgumentOutOfRangeException if sortOrder holds fewer entries than that index.
        /// </summary>
        public static void SetSortOrder(List<RenteVio.BestSubroutineOutput> list)
        {
            foreach (var e in Enum.GetValues(typeof(RenteVio.BestSubroutineOutput.SortOrderEnum)))
            {
                var order = (RenteVio.BestSubroutineOutput.SortOrderEnum)e;

                // List.Sort is not stable, so items the comparer treats as equal can land in any
                // relative order and rank.
                list.Sort(new RunBestComparer(order));

                for (int i = 0; i < list.Count; i++)
                {
                    list[i].sortOrder.Insert((int)e, i);
                }
            }
        }
    }

    /// <summary>
    /// Class for the Run Best Comparer
    /// </summary>
    class RunBestComparer : IComparer<RenteVio.BestSubroutineOutput>
    {
        /// <summary>
        /// Member for the Sorting.
        /// </summary>
        private RenteVio.BestSubroutineOutput.SortOrderEnum _sorting;

        /// <summary>
        /// Constructor for the Run Best Comparer.
        /// </summary>
        /// <param name="sort"></param>
        /// Input for the Sorting.
        internal RunBestComparer(RenteVio.BestSubroutineOutput.SortOrderEnum sort)
        {
            this._sorting = sort;
        }

        /// <summary>
        /// Method that compares the objects.
        /// </summary>
        /// <param name="a"></param>
        /// Input object to compare
        /// <param name="b"></param>
        /// Input object to compare
        /// <returns></returns>
        /// Output comparer value.
        public int Compare(RenteVio.BestSubroutineOutput a, RenteVio.BestSubroutineOutput b)
        {
            // Deflection ranks by depth, plies, width, family priority, then family. Volume sorts
            // ascending; capacity and bcfv sort descending by swapping the operands. Those three
            // break ties by family priority, family and depth, and an unknown order treats
            // everything as equal.
            switch (_sorting)
            {
                case RenteVio.BestSubroutineOutput.SortOrderEnum.Deflection:
                    {
                        var c = a.depth.CompareTo(b.depth);
                        if (c != 0)
                        {
                            return c;
                        }

                        c = a.plies.CompareTo(b.plies);
                        if (c != 0)
                        {
                            return c;
                        }

                        c = a.width.CompareTo(b.width);
                        if (c != 0)
                        {
                            return c;
                        }

                        c = a.familypriority.CompareTo(b.familypriority);
                        if (c != 0)
                        {
                            return c;
                        }

                        c = a.family.CompareTo(b.family);
                        if (c != 0)
                        {
                            return c;
                        }

                        break;
                    }
                case RenteVio.BestSubroutineOutput.SortOrderEnum.SORT_BEST_VOLUME:
                    {
                        var c = a.volume.CompareTo(b.volume);
                        if (c != 0)
                        {
                            return c;
                        }

                        c = a.familypriority.CompareTo(b.familypriority);
                        if (c != 0)
                        {
                            return c;
                        }

                        c = a.family.CompareTo(b.family);
                        if (c != 0)
                        {
                            return c;
                        }

                        c = a.depth.CompareTo(b.depth);
                        if (c != 0)
                        {
                            return c;
                        }
                    }
                    break;
                case RenteVio.BestSubroutineOutput.SortOrderEnum.SORT_BEST_CAPACITY:
                    {
                        // Comparing b to a puts the largest capacity first, for example 500 before
                        // 300.
                        var c = b.capacity.CompareTo(a.capacity);
                        if (c != 0)
                        {
                            return c;
                        }

                        c = a.familypriority.CompareTo(b.familypriority);
                        if (c != 0)
                        {
                            return c;
                        }

                        c = a.family.CompareTo(b.family);
                        if (c != 0)
                        {
                            return c;
                        }

                        c = a.depth.CompareTo(b.depth);
                        if (c != 0)
                        {
                            return c;
                        }
                    }
                    break;
                case RenteVio.BestSubroutineOutput.SortOrderEnum.SORT_BEST_BCFV:
                    {
                        var c = b.bcfv.CompareTo(a.bcfv);
                        if (c != 0)
                        {
                            return c;
                        }

                        c = a.familypriority.CompareTo(b.familypriority);
                        if (c != 0)
                        {
                            return c;
                        }

                        c = a.family.CompareTo(b.family);
                        if (c != 0)
                        {
                            return c;
                        }

                        c = a.depth.CompareTo(b.depth);
                        if (c != 0)
                        {
                            return c;
                        }
                    }
                    break;
                default:
                    return 0;
            }

            return 0;
        }
    }
}
