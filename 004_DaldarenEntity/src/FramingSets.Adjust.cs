using Daldaren.ServiceInterfaces;

// The cantilevered gable framing and outlooker framing sets as roof members that follow what they stand
// on (part 088's managers adjust them when their supports change, then make them again): written from
// those managers and the fabricators that clear the rebuild flag. No setting turns a set's adjusting off,
// so both adjust themselves.
namespace Daldaren.Entity
{
    public partial class GableFraming : IAdjustRoofMember
    {
        /// <summary>
        /// Whether the set must be made again (its supports changed); its fabricator clears it.
        /// </summary>
        public bool MemberNeedsRebuild { get; set; }

        public bool AutoAdjust
        {
            get { return true; }
        }

        public bool OverrideAutoAdjust { get; set; }

        /// <summary>
        /// The set reads its back span support and gable truss as they are now, so adjusting it leaves
        /// its own data as it is; true when it must be made again.
        /// </summary>
        public bool Adjust()
        {
            return MemberNeedsRebuild;
        }
    }

    public partial class OutlookerFraming : IAdjustRoofMember
    {
        /// <summary>
        /// Whether the set must be made again (its plane or supports changed).
        /// </summary>
        public bool MemberNeedsRebuild { get; set; }

        public bool AutoAdjust
        {
            get { return true; }
        }

        public bool OverrideAutoAdjust { get; set; }

        /// <summary>
        /// A back span support that has left the model is let go and found anew when the set is next
        /// made (as after a job load); true when the set must be made again.
        /// </summary>
        public bool Adjust()
        {
            IEntity support = backspanSupport as IEntity;
            if (backspanSupport == null || (support != null && support.Parent == null))
            {
                backspanSupport = null;
                needsBackspanReCalc = true;
            }
            return MemberNeedsRebuild || needsBackspanReCalc;
        }
    }
}
