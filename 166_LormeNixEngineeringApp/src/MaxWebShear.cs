/*
 * Stores a maximum web shear value for single, double and triple webs, all zero at first, with
 * member-wise Clone and Copy.
 */
using System;
namespace LormeNix.EngineeringApp
{
    [Serializable]
    public class MaxWebShear : ICloneable
    {
        private float _fSingleWeb;

        public float fSingleWeb
        {
            get { return _fSingleWeb; }
            set { _fSingleWeb = value; }
        }

        private float _fDoubleWeb;

        public float fDoubleWeb
        {
            get { return _fDoubleWeb; }
            set { _fDoubleWeb = value; }
        }

        private float _fTripleWeb;

        public float fTripleWeb
        {
            get { return _fTripleWeb; }
            set { _fTripleWeb = value; }
        }

        public MaxWebShear()
        {

            Initialize();
        }
        public virtual void Initialize()
        {

            fSingleWeb = 0.0f;
            fDoubleWeb = 0.0f;
            fTripleWeb = 0.0f;
        }

        /// <summary>
        /// Ignores null and self; otherwise it overwrites all three values.
        /// </summary>
        public virtual void Copy(MaxWebShear from)
        {
            if (from == null || this == from)
                return;
            this.fSingleWeb = from.fSingleWeb;
            this.fDoubleWeb = from.fDoubleWeb;
            this.fTripleWeb = from.fTripleWeb;


        }

        /// <summary>
        /// A shallow copy is a full copy here, since the three fields are floats.
        /// </summary>
        public virtual object Clone()
        {
            object buffer = MemberwiseClone();
            return buffer;
        }

    }

}
