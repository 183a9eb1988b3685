/*
 * Reports a reaction over its limit at a top-chord bearing joint, keeping the joint id, label,
 * bearing zone and side. LocationString picks the label, or the numeric id when the label is null
 * or empty. It adds the side only for intersection zones, and ErrorMessage wraps that text.
 */
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    public class TopChordReactionLimitExceeded : ITopChordBearingJointError
    {
        private float reactionLimit;
        private float reaction;
        private int iID;
        private string jointLabel;
        private int loadCase;
        /// <summary>
        /// Side flag. It changes the location text only when bearingZone is Intersection.
        /// </summary>
        private bool isLeft;
        private TrussZone bearingZone;
        public TopChordReactionLimitExceeded(int iID, string jointLabel, float reactionLimit, float reaction, int loadCase, bool isLeft, TrussZone bearingZone)
        {
            this.iID = iID;
            this.reaction = reaction;
            this.reactionLimit = reactionLimit;
            this.loadCase = loadCase;
            this.isLeft = isLeft;
            this.jointLabel = jointLabel;
            this.bearingZone = bearingZone;
        }

        public string ErrorMessage
        {
            get
            {
                return string.Format("Reaction Exceeded at Joint {0}",
                    this.LocationString);
            }
        }

        public TrussZone BearingZone
        {
            get { return bearingZone; }
        }
        public string JointLabel
        {
            get { return jointLabel; }
        }
        /// <summary>
        /// Returns the numeric id even when a label is set, unlike LocationString.
        /// </summary>
        public int JointID
        {
            get { return iID; }
        }
        public string LocationString
        {
            get
            {   
                // With an empty label, id 12, an Intersection zone and isLeft true, the result is
                // "12 (as Left)". With label "J3" in any other zone, the result is just "J3".
                string temp;
                if (string.IsNullOrEmpty(jointLabel))
                {
                    temp = string.Format("{0}", this.iID);
                }
                else
                {
                    temp = this.jointLabel;
                }
                if (bearingZone == TrussZone.Intersection)
                {
                    return string.Format("{0} ({1})",
                        temp, isLeft == true ? "as Left" : "as Right");
                }
                else
                {
                    return string.Format("{0}",
                        temp);
                }
            }

        }
    }  
}
