/*
 * Reports a top-chord bearing joint error where a web is smaller than 2x4, naming the web by the
 * label given at construction.
 */
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    public class InsufficientWebSizeForJointDetail : ITopChordBearingJointError
    {
        private string externalLabel;
        private int iID;

        public InsufficientWebSizeForJointDetail(int iID, string externalLabel)
        {
            this.iID = iID;
            this.externalLabel = externalLabel;
        }

        public string ErrorMessage
        {
            get
            {
                // A null label leaves the placeholder empty, because string.Format writes null
                // arguments as empty text.
                return string.Format("Web {0} must be 2x4 or larger.",
                    this.LocationString);
            }
        }

        public string LocationString
        {
            get
            {
                return externalLabel;
            }
        }
    }
}
