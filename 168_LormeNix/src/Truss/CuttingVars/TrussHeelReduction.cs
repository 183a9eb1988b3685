/*
 * Holds the data for one heel reduction: a HeelReductionMethod value, a Notch and two Member
 * references, MpTC and MpBC, set through the four-argument constructor or afterwards through the
 * properties.
 */
using LormeNix.Defaults;
using LormeNix.Pieces;

namespace LormeNix.Truss.CuttingVars
{
    /// <summary>
    /// Structure to hold TrussHeelReduction data
    /// </summary>
    public class TrussHeelReduction
    {
        private HeelReductionMethod _method;
        private Notch _notch;
        private Member _mpTC;
        private Member _mpBC;

        /// <summary>
        /// Leaves the method at its enum default and the notch and both members null.
        /// </summary>
        public TrussHeelReduction()
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        public TrussHeelReduction(HeelReductionMethod method, Notch notch, Member mpTC, Member mpBC)
        {
            _method = method;
            _notch = notch;
            _mpTC = mpTC;
            _mpBC = mpBC;
        }

        /// <summary>
        /// Gets or sets the method
        /// </summary>
        public HeelReductionMethod Method
        {
            get { return _method; }
            set { _method = value; }
        }
        public Member MpTC
        {
            get { return _mpTC; }
            set { _mpTC = value; }
        }

        public Member MpBC
        {
            get { return _mpBC; }
            set { _mpBC = value; }
        }

        /// <summary>
        /// Gets the notch
        /// </summary>
        public Notch GetNotch()
        {
            // The notch has no setter, so only the four-argument constructor supplies it;
            // otherwise this returns null.
            return _notch;
        }

        public void Reset()
        {
        }
    }
}
