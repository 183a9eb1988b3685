using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Contains values that can be used to adjust the strength values of a member based on the duration of load 
    /// on the member (and any included plates) according to the lumber code being used.
    /// A series of parallel lists are used because elastL, elastU could correspond to the parent wood species and kood, elastMinL, elastMinU could correspond to the MSR wood species and kood if the parent species wasn't to be used
    /// </summary>
    public sealed class DurationOfLoadFactors
    {
        /// <summary>
        /// initializes an instance of DurationOfLoadFactors
        /// </summary>
        public DurationOfLoadFactors() { }

        /// <summary>
        /// initializes an instance of DurationOfLoadFactors
        /// </summary>
        /// <param name="fDOL"></param>
        /// <param name="fPlateTeeth"></param>
        /// <param name="fPlateMetal"></param>
        public DurationOfLoadFactors(List<float> fDOL, List<float> fPlateTeeth, List<float> fPlateMetal)
        {
            // The three lists are kept as parallel lists, so entries at the same index belong
            // together; the lists are stored by reference and are not copied, so later changes by
            // the caller are visible here.
            this.FDOL = fDOL;
            this.FPlateTeeth = fPlateTeeth;
            this.FPlateMetal = fPlateMetal;
        }

        /// <summary>
        /// gets or sets the duration of load factor
        /// </summary>
        public List<float> FDOL { get; set; }

        /// <summary>
        /// gets or sets the duration of load factor of plate teeth
        /// </summary>
        public List<float> FPlateTeeth { get; set; }

        /// <summary>
        /// gets or sets the duration of load factor of plate metal
        /// </summary>
        public List<float> FPlateMetal { get; set; }
    }
}
