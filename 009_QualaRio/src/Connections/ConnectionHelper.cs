/*
 * Builds a ConnectionHelperBase from a report header, a member model and an analysis solution. It
 * copies the locale, design method and load durations, and sets the member type, length, product
 * and end notches. It also copies the member's loads, the TR14 bending flag and the preferred
 * fastener settings. ResetProduct later swaps in a different product and ply count and recomputes
 * the notches. The notches are recomputed because a notch length depends on the product's depth.
 */
using QualaRio.Connections.Models;
using QualaRio.Interfaces;
using QualaRio.Models;
using QualaRio.Product;
using AlveRen;
using System;
using System.Linq;
using static QualaRio.Connections.ConnectionHelperBase;

namespace QualaRio.Connections
{
    [Serializable]
    public class ConnectionHelper
    {
        public static ConnectionHelperBase GetHelper(ReportDescriptionHeader model, MemberModel membermodel, Solution solution)
        {
            MemberPayload payload = membermodel.Payload;
            ConnectionHelperBase helper = new ConnectionHelperBase();
            // Locale is a plain string, "CA" or "US", and downstream code compares against it.
            helper.locale = QualaRio.Utils.LocaleUtils.IsCA(model) ? "CA" : "US";
            helper.code = model.payloadHeader.analysisProblem.designMethodEnum;
            // The duration inputs are cast to int, so any fractional part is truncated.
            helper.deadDuration = (int)payload.loadDurationFactorsInput.DeadLoadDuration;
            helper.liveDuration = (int)payload.loadDurationFactorsInput.LiveLoadDuration;
            helper.snowDuration = (int)payload.loadDurationFactorsInput.SnowLoadDuration;
            helper.windDuration = (int)payload.loadDurationFactorsInput.WindLoadDuration;
            helper.roofDuration = (int)payload.loadDurationFactorsInput.RoofLiveLoadDuration;
            // Every member counts as a floor beam unless its payload marks it as a column.
            helper.typeMember = TypeOfMember.FloorBeam;
            if (payload.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.MT_COLUMN)
            {
                helper.typeMember = TypeOfMember.Column;
            }

            // Horizontal length wins; when there is no horizontal payload the vertical one must be
            // present, or this dereference fails.
            helper.memberLength = payload.horizontalMemberPayload != null ? payload.horizontalMemberPayload.length : payload.verticalMemberPayload.length;
            helper.memberProduct = GetProduct(payload.product, payload.horizontalMemberPayload);
            // Notches must come after the product, because GetNotchLength reads the product's
            // depth.
            helper.leftnotch = GetNotchLength(payload, helper.memberProduct, Notch.EnumNotchPosition.LEFT);
            helper.rightnotch = GetNotchLength(payload, helper.memberProduct, Notch.EnumNotchPosition.RIGHT);

            helper.loadcoll = membermodel.GetLoads();

            helper.bendingTR14 = GetBendingTR14(solution);

            helper.fastenerPref = payload.preferredMultiPlyFastenerTypeEnum.ToString();
            helper.fastenerVendor = payload.preferredMultiPlyFastenerVendorEnum;

           return helper;
        }

        /// <summary>
        /// Changes the product and ply count on an existing helper. It recomputes both notches from
        /// the new depth and ignores any modified (cut) dimensions.
        /// </summary>
        internal static void ResetProduct(ConnectionHelperBase helper, MemberPayload member, int productID, int plies)
        {
            helper.memberProduct = GetProduct(productID,plies);
            helper.leftnotch = GetNotchLength(member, helper.memberProduct, Notch.EnumNotchPosition.LEFT);
            helper.rightnotch = GetNotchLength(member, helper.memberProduct, Notch.EnumNotchPosition.RIGHT);
        }

        private static double GetNotchLength(MemberPayload member, IProductModel product, Notch.EnumNotchPosition position)
        {
            // Only horizontal members with a support list can have notches; everything else counts
            // as no notch.
            if (member.horizontalMemberPayload == null || member.horizontalMemberPayload.supportColl == null) {
                return 0;
            }

            // The first support is taken as the left end and the last as the right end. With a
            // single support, both sides read the same support.
            Support support = position == Notch.EnumNotchPosition.LEFT ? member.horizontalMemberPayload.supportColl.FirstOrDefault() : member.horizontalMemberPayload.supportColl.LastOrDefault();
            if (support == null || support.notchBevel == Support.NotchBevelEnum.NB_NONE) {
                return 0;
            }

            return QualaRio.Utils.NotchBevelUtils.GetNotchLength(QualaRio.Utils.NotchBevelUtils.ConvertFromSupport(support), member, product.TotalDepth(true), position);
        }

        private static ConnectionProduct GetProduct(AlveRen.Product product, HorizontalMemberPayloadDTO member)
        {
            ConnectionProduct result = GetProduct(product.materialID, product.plies);

            // Cut dimensions from modified product data replace the catalog depth and width;
            // quantity stays the ply count.
            if (member != null && member.modifiedProductData != null)
            {
                result.Depth = member.modifiedProductData.depthAfterCut;
                result.Width = member.modifiedProductData.widthAfterCut;
            }
            return result;
        }
        private static ConnectionProduct GetProduct(int materialID, int plies)
        {
            return new ConnectionProduct
            {
                ClassID = ProductDataUtils.GetProductClassID(materialID),
                Depth = ProductDataUtils.GetProductDepth(materialID),
                Width = ProductDataUtils.GetProductWidth(materialID),
                Quantity = plies
            };
        }

        /// <summary>
        /// True when any control value carries the RF_tr_sn_bb factor with a value of exactly 100;
        /// a missing solution or collection gives false.
        /// </summary>
        public static bool GetBendingTR14(Solution solution)
        {
            if(solution == null) { return false; }
            if (solution.rawControlValuesColl == null) { return false;}

            return solution.rawControlValuesColl.Any(x => x.factorsColl != null && x.factorsColl.Any(y =>
                y.factorName == RenteVio.FactorDO.FactorNameEnum.RF_tr_sn_bb &&
                y.value == 100));
        }
    }
}
