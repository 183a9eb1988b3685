/*
 * Stores five float factors per load case in ElasticModulusFactors and pairs one set for axial use
 * with one for bending use in ElasticModulusModes. Clone on the pair gives each copy its own two
 * factor objects, so editing a clone leaves the source alone. Copy on the pair only copies
 * references, so afterwards both pairs share the same factor objects.
 */
using System;

namespace LormeNix.EngineeringApp
{
    public class ElasticModulusFactors : ICloneable
    {
        private float _tensionOnly;

        public float TensionOnly
        {
            get { return _tensionOnly; }
            set { _tensionOnly = (float)value; }
        }
        private float _compressionOnly;
        public float CompressionOnly
        {
            get { return _compressionOnly; }
            set { _compressionOnly = (float)value; }
        }
        private float _bendingOnly;
        public float BendingOnly
        {
            get { return _bendingOnly; }
            set { _bendingOnly = (float)value; }
        }
        private float _tensionAndBending;
        public float TensionAndBending
        {
            get { return _tensionAndBending; }
            set { _tensionAndBending = (float)value; }
        }
        private float _compressionAndBending;
        public float CompressionAndBending
        {
            get { return _compressionAndBending; }
            set { _compressionAndBending = (float)value; }
        }

        public ElasticModulusFactors()
        {
            Initialize();
        }

        /// <summary>
        /// Copies all five values; init must not be null, or the first read throws
        /// NullReferenceException.
        /// </summary>
        public ElasticModulusFactors(ElasticModulusFactors init)
        {
            this.TensionOnly = init.TensionOnly;
            this.CompressionOnly = init.CompressionOnly;
            this.BendingOnly = init.BendingOnly;
            this.TensionAndBending = init.TensionAndBending;
            this.CompressionAndBending = init.CompressionAndBending;
        }

        /// <summary>
        /// Sets all five factors to zero.
        /// </summary>
        public virtual void Initialize()
        {
            TensionOnly = 0.0f;
            CompressionOnly = 0.0f;
            BendingOnly = 0.0f;
            TensionAndBending = 0.0f;
            CompressionAndBending = 0.0f;
        }

        /// <summary>
        /// A shallow member copy is enough here because every field is a float.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Does nothing when given null or this same object; otherwise it overwrites all five
        /// values.
        /// </summary>
        public virtual void Copy(ElasticModulusFactors from)
        {
            if (from == null || this == from) {
                return;
            }
            this.TensionOnly = from.TensionOnly;
            this.CompressionOnly = from.CompressionOnly;
            this.BendingOnly = from.BendingOnly;
            this.TensionAndBending = from.TensionAndBending;
            this.CompressionAndBending = from.CompressionAndBending;
        }

    }

    public class ElasticModulusModes : ICloneable
    {
        private ElasticModulusFactors _axial;

        public ElasticModulusFactors Axial
        {
            get { return _axial; }
            set { _axial = value; }
        }
        private ElasticModulusFactors _bending;
        public ElasticModulusFactors Bending
        {
            get { return _bending; }
            set { _bending = value; }
        }

        public ElasticModulusModes()
        {
            Initialize();
        }
        public virtual void Initialize()
        {
            Axial = new ElasticModulusFactors();
            Bending = new ElasticModulusFactors();
        }

        /// <summary>
        /// Starts from a shallow copy and then replaces both references with new factor objects; if
        /// Axial or Bending is null, the copy constructor throws.
        /// </summary>
        public virtual object Clone()
        {
            ElasticModulusModes em = (ElasticModulusModes)MemberwiseClone();
            em.Axial = new ElasticModulusFactors(this.Axial);
            em.Bending = new ElasticModulusFactors(this.Bending);
            return em;
        }

        /// <summary>
        /// Unlike Clone, this assigns references, so later edits to from.Axial or from.Bending also
        /// show through this object.
        /// </summary>
        public virtual void Copy(ElasticModulusModes from)
        {
            if (from == null || this == from) {
                return;
            }
            this.Axial = from.Axial;
            this.Bending = from.Bending;
        }
    }
}
