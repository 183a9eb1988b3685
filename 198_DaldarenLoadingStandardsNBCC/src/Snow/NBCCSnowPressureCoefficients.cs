using Daldaren.Shared;
using static Daldaren.Shared.Units;

namespace Daldaren.LoadingStandards.NBCC.Snow
{
    /// <summary>
    /// Holds the inputs and intermediate factors of one snow pressure calculation. Any value the
    /// calculator does not set stays at 0.
    /// </summary>
    public class NBCCSnowPressureCoefficients
    {
        private float _Is;
        private float _Ss;
        private float _L;
        private float _w;
        private float _Lc;
        private float _Cb;
        private float _Cw;
        private float _Cs;
        private float _Ca;
        private float _Sr;
        private float _Ct;
        private float _Tws;
        private float _Vws;
        private float _calculatedSr;

        /// <summary>
        /// Gets/sets the Is - Importance factor.
        /// </summary>
        public float Is
        {
            get { return _Is; }
            set { _Is = value; }
        }

        /// <summary>
        /// Gets/sets the Ss - Ground snow load.
        /// </summary>
        public float Ss
        {
            get { return _Ss; }
            set { _Ss = value; }
        }

        /// <summary>
        /// Gets/sets the L - Larger plan dimension of the structure.
        /// </summary>
        public float L
        {
            get { return _L; }
            set { _L = value; }
        }

        /// <summary>
        /// Gets/sets the w - Smaller plan dimension of the structure.
        /// </summary>
        public float w
        {
            get { return _w; }
            set { _w = value; }
        }

        /// <summary>
        /// Gets/sets the Lc - Characteristic length.
        /// </summary>
        public float Lc
        {
            get { return _Lc; }
            set { _Lc = value; }
        }

        /// <summary>
        /// Gets the characteristic length in meters.
        /// </summary>
        public float LcInMeters
        {
            // Converts from internal units each time it is read, so it always follows the current
            // Lc.
            get { return UnitsFactory.DefaultInstance.InternalToDistance(Lc, LengthUnits.Meters); }
        }

        /// <summary>
        /// Gets/sets the Cb - Basic roof snow load factor.
        /// </summary>
        public float Cb
        {
            get { return _Cb; }
            set { _Cb = value; }
        }

        /// <summary>
        /// Gets/sets the Cw - Exposure factor.
        /// </summary>
        public float Cw
        {
            get { return _Cw; }
            set { _Cw = value; }
        }

        /// <summary>
        /// Gets/sets the Cs - Slope factor.
        /// </summary>
        public float Cs
        {
            get { return _Cs; }
            set { _Cs = value; }
        }

        /// <summary>
        /// Gets/sets the Ca - Accumulation factor.
        /// </summary>
        public float Ca
        {
            get { return _Ca; }
            set { _Ca = value; }
        }

        /// <summary>
        /// Gets/sets the Sr - Rain load on the roof.
        /// </summary>
        public float Sr
        {
            get { return _Sr; }
            set { _Sr = value; }
        }

        /// <summary>
        /// Gets/sets the Ct - Thermal factor.
        /// </summary>
        public float Ct
        {
            get { return _Ct; }
            set { _Ct = value; }
        }

        /// <summary>
        /// Gets/sets the Tws - Surface temperature of the roof in the windward direction.
        /// </summary>
        public float Tws
        {
            get { return _Tws; }
            set { _Tws = value; }
        }

        /// <summary>
        /// Gets/sets the Vws - Conductance of the roof in the windward direction.
        /// </summary>
        public float Vws
        {
            get { return _Vws; }
            set { _Vws = value; }
        }

        /// <summary>
        /// Gets/sets the rain load value before it is limited to form Sr.
        /// </summary>
        public float CalculatedSr
        {
            get { return _calculatedSr; }
            set { _calculatedSr = value; }
        }

        internal NBCCSnowPressureCoefficients()
        {
        }

        /// <summary>
        /// Copies every field.
        /// </summary>
        internal NBCCSnowPressureCoefficients(NBCCSnowPressureCoefficients other)
        {
            this._calculatedSr = other._calculatedSr;
            this._Lc = other._Lc;
            this._Ca = other._Ca;
            this._Cb = other._Cb;
            this._Cs = other._Cs;
            this._Cw = other._Cw;
            this._Is = other._Is;
            this._L = other._L;
            this._Sr = other._Sr;
            this._Ss = other._Ss;
            this._Ct = other._Ct;
            this._Tws = other._Tws;
            this._Vws = other._Vws;
            this._w = other._w;
        }
    }
}
