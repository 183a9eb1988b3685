using System;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing
{
    /// <summary>
    /// The manager controller of hybrid (alternate) lumbers, made of member lumbers.
    /// </summary>
    public static class AlternateLumberManagerBC
    {
        /// <summary>
        /// Adds a member lumber to the hybrid when it fits the members already there: the same
        /// width and depth when the options ask for both dimensions, and the same species, grade,
        /// condition or treatment unless the options let that one mix. False, leaving the hybrid
        /// unchanged, when it does not fit.
        /// </summary>
        public static bool AddMemberLumber(AlternateLumber hybrid, ILumber memberLumber, HybridMixedOptions options)
        {
            if (hybrid == null)
                throw new ArgumentNullException("hybrid");
            if (memberLumber == null)
                return false;

            var first = hybrid.HybridMembers.FirstOrDefault();
            if (first != null)
            {
                float tolerance = ConstantTable.SizeTolerance;
                if ((options & HybridMixedOptions.Same_Dimensions) != 0
                    && (Math.Abs(first.Width - memberLumber.Width) > tolerance || Math.Abs(first.Depth - memberLumber.Depth) > tolerance))
                    return false;
                if ((options & HybridMixedOptions.Mixed_Species) == 0 && first.Species != memberLumber.Species)
                    return false;
                if ((options & HybridMixedOptions.Mixed_Grade) == 0 && first.Grade != memberLumber.Grade)
                    return false;
                if ((options & HybridMixedOptions.Mixed_Condition) == 0 && first.Condition != memberLumber.Condition)
                    return false;
                if ((options & HybridMixedOptions.Mixed_Treatment) == 0 && first.Treatment != memberLumber.Treatment)
                    return false;
            }
            hybrid.HybridMembers.Add(memberLumber);
            return true;
        }
    }
}
