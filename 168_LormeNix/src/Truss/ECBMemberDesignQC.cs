/*
 * Groups one member's bending and shear design results, each with its own set of extended chord
 * bearing parameters, so both checks travel together as one object. The constructor fills all four
 * slots with new default objects. The setters store the given reference as is, without copying it.
 */
using LormeNix.Analogs;

namespace LormeNix.Truss
{
    public class ECBMemberDesignQC
    {
        public ECBMemberDesignQC()
        {
            _bendingDesign = new MemberLCBendingDesign();
            _bendingECBParameters = new GeneralExtendedChordBearingAnalyticalDesignMethodData();
            _shearDesign = new MemberLCShearDesign();
            _shearECBParameters = new GeneralExtendedChordBearingAnalyticalDesignMethodData();
        }

        public GeneralExtendedChordBearingAnalyticalDesignMethodData BendingECBParameters
        {
            get
            {
                return _bendingECBParameters;
            }
            set
            {
                _bendingECBParameters = value;
            }
        }

        public MemberLCBendingDesign BendingDesign
        {
            get
            {
                return _bendingDesign;
            }
            set
            {
                _bendingDesign = value;
            }
        }

        public GeneralExtendedChordBearingAnalyticalDesignMethodData ShearECBParameters
        {
            get
            {
                return _shearECBParameters;
            }
            set
            {
                _shearECBParameters = value;
            }
        }

        public MemberLCShearDesign ShearDesign
        {
            get
            {
                return _shearDesign;
            }
            set
            {
                _shearDesign = value;
            }
        }

        /// <summary>
        /// All four fields are set in the constructor, so they are non-null until a setter assigns
        /// null. After that, the matching getter returns null.
        /// </summary>
        private MemberLCBendingDesign _bendingDesign;
        private GeneralExtendedChordBearingAnalyticalDesignMethodData _bendingECBParameters;
        private MemberLCShearDesign _shearDesign;
        private GeneralExtendedChordBearingAnalyticalDesignMethodData _shearECBParameters;
    }
}
