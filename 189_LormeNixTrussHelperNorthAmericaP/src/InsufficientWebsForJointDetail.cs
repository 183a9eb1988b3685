/*
 * Reports a top-chord bearing joint error that needs a double diagonal web, naming the web or webs
 * by the label passed to the constructor.
 */
using System;

using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;

namespace LormeNix.TrussHelper.NorthAmericaPlugin
{
    public class InsufficientWebsForJointDetail : ITopChordBearingJointError
    {
        private string externalLabel;
        private int iID;

        public InsufficientWebsForJointDetail(int iID, string externalLabel)
        {
            this.iID = iID;
            this.externalLabel = externalLabel;
        }

        public string ErrorMessage
        {
            get
            {
                // The escaped quote prints an inch mark after 0.5. A null label leaves the
                // placeholder empty.
                return string.Format("Bearing Gap > 0.5\". Double Diagonal Required for Web(s) {0}.",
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
