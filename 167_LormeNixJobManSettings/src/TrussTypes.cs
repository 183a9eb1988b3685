/*
 * Holds one truss type as a name paired with a float factor. Instances start from the Initialize
 * defaults, from explicit values, or as copies of another instance made through the copy
 * constructor, Copy or Clone.
 */
using LormeNix.DisplayProperties;
using System;
using System.Linq;

namespace LormeNix.JobManSettings
{
    [Serializable()]
    public class TrussTypes : PropertiesBase, System.ICloneable
    {
        #region Properties

        private string _trussTypeNames;
        public string TrussTypeNames
        {
            get { return _trussTypeNames; }
            set { _trussTypeNames = value; }

        }

        private float _trussDiffFactor;
        public float TrussDiffFactor
        {
            get { return _trussDiffFactor; }
            set { _trussDiffFactor = value; }
        }
        #endregion

        #region constructors
        public TrussTypes()
        {
            Initialize();
        }

        /// <summary>
        /// Sets the fields directly and skips Initialize, so no default is applied first.
        /// </summary>
        public TrussTypes(string name, float factor)
        {
            _trussTypeNames = name;
            _trussDiffFactor = factor;
        }

        public virtual void Initialize()
        {
            TrussTypeNames = "NEW TRUSS TYPE";
            TrussDiffFactor = 1;
        }

        /// <summary>
        /// other must not be null, since its properties are read without a check.
        /// </summary>
        public TrussTypes(TrussTypes other)
        {
            TrussTypeNames = other.TrussTypeNames;
            TrussDiffFactor = other.TrussDiffFactor;
        }
        #endregion

        #region public methods

        public override void InitializeDefaultValues()
        {
            Initialize();
        }

        public override object Clone()
        {
            // MemberwiseClone keeps the runtime type and copies both fields in one step.
            return this.MemberwiseClone();
        }

        public virtual void Copy(TrussTypes from)
        {
            // A null source, or copying an instance onto itself, leaves this instance unchanged.
            if (from == null || ReferenceEquals(this, from))
                return;

            TrussTypeNames = from.TrussTypeNames;
            TrussDiffFactor = from.TrussDiffFactor;
        }

        #endregion
    }
}
