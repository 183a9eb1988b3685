/*
 * Holds one member's shear-check values under one load case. These are a load case number, a set
 * of float factors and results, and the centre point and angle of a plate. The properties only
 * read and write their fields. The copy constructor and Clone create a new object from an existing
 * one.
 */
using LormeNix.Geometry;

namespace LormeNix.Truss
{
    public class MemberLCShearDesign
    {
        #region Fields
        private int _loadCaseNumber;
        private float _cv;
        private float _cd;
        private float _v;
        private float _a;
        private float _fv;
        private float _fvPrime;
        private float _ssi;
        /// <summary>
        /// Not initialized by the parameterless constructor, so PlateCenter stays null until it is
        /// set.
        /// </summary>
        private Point2D _plateCenter;
        private float _plateAngle;
        #endregion

        #region constructor
        public MemberLCShearDesign()
        {
        }

        /// <summary>
        /// Copies every field from shearDesign, which must not be null. The load case number is
        /// read from the private field and the rest through the properties.
        /// </summary>
        public MemberLCShearDesign(MemberLCShearDesign shearDesign)
        {
            _loadCaseNumber = shearDesign._loadCaseNumber;
            _cv = shearDesign.Cv;
            _cd = shearDesign.Cd;
            _v = shearDesign.V;
            _a = shearDesign.A;
            _fv = shearDesign.fv;
            _ssi = shearDesign.SSI;
            _fvPrime = shearDesign.FvPrime;
            // The plate centre is passed to a new Point2D rather than shared by reference. Every
            // other field is a value type and is copied by value.
            _plateCenter = new Point2D(shearDesign.PlateCenter);
            _plateAngle = shearDesign.PlateAngle;
        }
        #endregion

        #region Properties
        public int LoadCaseNumber
        {
            get
            {
                return _loadCaseNumber;
            }
            set 
            {
                _loadCaseNumber = value;
            }
        }

        public float Cv
        {
            get
            {
                return _cv;
            }
            set
            {
                _cv = value;
            }
        }

        public float Cd
        {
            get
            {
                return _cd;
            }
            set
            {
                _cd = value;
            }
        }

        public float V
        {
            get
            {
                return _v;
            }
            set
            {
                _v = value;
            }
        }

        public float A
        {
            get
            {
                return _a;
            }
            set
            {
                _a = value;
            }
        }

        public float fv
        {
            get
            {
                return _fv;
            }
            set
            {
                _fv = value;
            }
        }

        public float SSI
        {
            get
            {
                return _ssi;
            }
            set
            {
                _ssi = value;
            }
        }

        public float FvPrime
        {
            get
            {
                return _fvPrime;
            }
            set
            {
                _fvPrime = value;
            }
        }

        public Point2D PlateCenter
        {
            get
            {
                return _plateCenter;
            }
            set
            {
                _plateCenter = value;
            }
        }

        public float PlateAngle
        {
            get
            {
                return _plateAngle;
            }
            set
            {
                _plateAngle = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Uses the copy constructor, so a clone gets its own Point2D and the same scalar values.
        /// </summary>
        public MemberLCShearDesign Clone()
        {
            return new MemberLCShearDesign(this);
        }
        #endregion
    }
}
