/*
 * Reports a trim-end reaction over its limit at a top-chord bearing joint. The message names the
 * joint by its label, or by its numeric id when the label is null or empty.
 */
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    public class TopChordTrimEndReactionLimitExceeded : ITopChordBearingJointError
    {
        private float reactionLimit;
        private float reaction;
        private int iID;
        private string jointLabel;
        private int loadCase;        
        private bool isLeft;        

        public TopChordTrimEndReactionLimitExceeded(int iID, string jointLabel, float reactionLimit, float reaction, int loadCase,  bool isLeft)
        {
            this.iID = iID;
            this.reaction = reaction;
            this.reactionLimit = reactionLimit;
            this.loadCase = loadCase;
            this.jointLabel = jointLabel;
            this.isLeft = isLeft;            
        }

        public string ErrorMessage
        {
            get
            {
                return string.Format("Trim End Reaction Exceeded at Joint {0}",
                    this.LocationString);
            }
        }

        public string LocationString
        {
            get
            {
                // No zone or side is appended, so isLeft never changes the text. For example, id 7
                // with no label gives "Trim End Reaction Exceeded at Joint 7".
                if (string.IsNullOrEmpty(jointLabel))
                {
                    return string.Format("{0}", this.iID);
                }
                else
                {
                    return this.jointLabel;
                }
            }

        }
    }
}
