/*
 * Immutable holder of eleven float factors and the treatment type they belong to. The values are
 * set once through the constructor and only read back through getters. EngPropDAC fills it from a
 * database row, or with 1 for every factor when no row exists. LumberTreatmentFactorsFactory
 * caches instances and hands them to every caller, which works because nothing changes them after
 * construction.
 */
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.EngineeringProperties
{
    [XmlRepresentable]
    public sealed class LumberTreatmentFactors : ILumberTreatmentFactors
    {
        /// <summary>
        /// All fields are readonly, and no member writes them after the constructor.
        /// </summary>
        private readonly LumberTreatmentTypeEnum _treatmentType;
        private readonly float _fb;
        private readonly float _fv;
        private readonly float _ft;
        private readonly float _fc;
        private readonly float _fcp;
        private readonly float _e50;
        private readonly float _e05;
        private readonly float _emin;
        private readonly float _ftp;
        private readonly float _g;
        private readonly float _nail;

        /// <summary>
        /// Every factor parameter is a float matched by position, so swapping two arguments still
        /// compiles. EngPropDAC passes the columns in exactly this order.
        /// </summary>
        public LumberTreatmentFactors(LumberTreatmentTypeEnum treatmentType, float fb, float fv, float ft, float fc, float fcp, float e50, float e05, float emin, float ftp,
                                            float g, float nail)
        {
            _treatmentType = treatmentType;
            _fb = fb;
            _fv = fv;
            _ft = ft;
            _fc = fc;
            _fcp = fcp;
            _e50 = e50;
            _e05 = e05;
            _emin = emin;
            _ftp = ftp;
            _g = g;
            _nail = nail;
        }

        public LumberTreatmentTypeEnum TreatementType
        {
            // Every property carries this attribute on its getter, so a new factor property needs
            // it as well to be treated like the others by the XmlRepresentable framework.
            [XmlElement]
            get { return _treatmentType; }
        }

        public float Fb
        {
            [XmlElement]
            get { return _fb; }
        }

        public float Fv
        {
            [XmlElement]
            get { return _fv; }
        }

        public float Ft
        {
            [XmlElement]
            get { return _ft; }
        }

        public float Fc
        {
            [XmlElement]
            get { return _fc; }
        }

        public float Fcp
        {
            [XmlElement]
            get { return _fcp; }
        }

        public float E50
        {
            [XmlElement]
            get { return _e50; }
        }

        public float E05
        {
            [XmlElement]
            get { return _e05; }
        }

        public float Emin
        {
            [XmlElement]
            get { return _emin; }
        }

        public float Ftp
        {
            [XmlElement]
            get { return _ftp; }
        }

        public float G
        {
            [XmlElement]
            get { return _g; }
        }

        public float Nail
        {
            [XmlElement]
            get { return _nail; }
        }
    }
}
