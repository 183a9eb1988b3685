/*
 * Extension methods that sort material and member enum values into broad classes. Each method
 * checks the value against a fixed set and returns false for anything outside it. Unknown counts
 * as engineered wood, not timber. Values outside the nine listed materials make both IsTimber and
 * IsEwp false, so the two are not strict opposites.
 */
using System;

namespace LormeNix.ConnectorSelectionEngine.Interfaces
{
    public static class ConnectorSelectionEnumUtilities
    {
        /// <summary>
        /// Only SPF, SYP, DF and HF return true; the listed engineered products, Unknown and any
        /// other value return false.
        /// </summary>
        public static Boolean IsTimber(this SupportingMaterialType matType)
        {
            switch (matType)
            {
                case SupportingMaterialType.SPF:
                case SupportingMaterialType.SYP:
                case SupportingMaterialType.DF:
                case SupportingMaterialType.HF:
                    return true;
                case SupportingMaterialType.LVL:
                case SupportingMaterialType.PSL:
                case SupportingMaterialType.LSL:
                case SupportingMaterialType.Glulam:
                case SupportingMaterialType.Unknown:
                default:
                    return false;
            }
        }
        /// <summary>
        /// This is the same rule for supported-member materials: only SPF, SYP, DF and HF count as
        /// timber.
        /// </summary>
        public static Boolean IsTimber(this SupportedMaterialType matType)
        {
            switch (matType)
            {
                case SupportedMaterialType.SPF:
                case SupportedMaterialType.SYP:
                case SupportedMaterialType.DF:
                case SupportedMaterialType.HF:
                    return true;
                case SupportedMaterialType.LVL:
                case SupportedMaterialType.PSL:
                case SupportedMaterialType.LSL:
                case SupportedMaterialType.Glulam:
                case SupportedMaterialType.Unknown:
                default:
                    return false;
            }

        }

        /// <summary>
        /// LVL, PSL, LSL, Glulam and also Unknown return true, so an unidentified material is
        /// treated as engineered wood here.
        /// </summary>
        public static Boolean IsEwp(this SupportedMaterialType matType)
        {
            switch (matType)
            {
                case SupportedMaterialType.LVL:
                case SupportedMaterialType.PSL:
                case SupportedMaterialType.LSL:
                case SupportedMaterialType.Glulam:
                case SupportedMaterialType.Unknown:
                    return true;
                case SupportedMaterialType.SPF:
                case SupportedMaterialType.SYP:
                case SupportedMaterialType.DF:
                case SupportedMaterialType.HF:
                default:
                    return false;
            }
        }

        /// <summary>
        /// This is the supporting-member version, with the same set: the four engineered products
        /// plus Unknown.
        /// </summary>
        public static Boolean IsEwp(this SupportingMaterialType matType)
        {
            switch (matType)
            {
                case SupportingMaterialType.LVL:
                case SupportingMaterialType.PSL:
                case SupportingMaterialType.LSL:
                case SupportingMaterialType.Glulam:
                case SupportingMaterialType.Unknown:
                    return true;
                case SupportingMaterialType.SPF:
                case SupportingMaterialType.SYP:
                case SupportingMaterialType.DF:
                case SupportingMaterialType.HF:
                default:
                    return false;
            }
        }

        /// <summary>
        /// For a supporting member, only CantileverTruss and StackingTrussWithUplift count as truss
        /// members.
        /// </summary>
        public static Boolean IsTrussMember(this SupportingMemberType memberType)
        {
            if ((memberType == SupportingMemberType.CantileverTruss) || (memberType == SupportingMemberType.StackingTrussWithUplift))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// For a supported member, the set is StackingTruss and StackingTrussWithUplift, not the
        /// cantilever type used on the supporting side.
        /// </summary>
        public static Boolean IsTrussMember(this SupportedMemberType memberType)
        {
            if ((memberType == SupportedMemberType.StackingTruss) || (memberType == SupportedMemberType.StackingTrussWithUplift))
            {
                return true;
            }
            return false;
        }
    }
}
