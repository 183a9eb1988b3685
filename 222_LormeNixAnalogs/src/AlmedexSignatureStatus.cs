/*
 * Keeps three flags about a signature; a new or cleared status starts with cleared and changed set
 * and the series flag unset. Copy overwrites the flags of an existing status, which the analog
 * model uses to update its status object in place.
 */
using System;

namespace LormeNix.Analogs
{
    /// <summary>
    /// Signature status tracks the overall status of a truss signature.
    /// </summary>
    [Serializable]
    public abstract class AlmedexSignatureStatus : ICloneable
    {
        #region Constructor(s)

        public AlmedexSignatureStatus()
        {
            Initialize();
        }
        #endregion

        #region Initializers

        public virtual void Initialize()
        {
            // A freshly initialized status therefore reports a change until something sets
            // SignatureChanged to false.
            _signatureCleared = true;
            _signatureChanged = true;
            _seriesSigChanged = false;
        }
        #endregion

        #region Private Fields
        private bool _signatureCleared;
        private bool _signatureChanged;
        private bool _seriesSigChanged;
        #endregion

        #region Properties
        public bool SignatureCleared
        {
            get { return (_signatureCleared); }
            set { _signatureCleared = value; }
        }

        public bool SignatureChanged
        {
            get { return (_signatureChanged); }
            set { _signatureChanged = value; }
        }

        public bool SeriesSigChanged
        {
            get { return (_seriesSigChanged); }
            set { _seriesSigChanged = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Clears out the signature.
        /// </summary>
        public virtual void Clear()
        {
            Initialize();
        }
        #endregion

        #region Public Operators
        public virtual object Clone()
        {
            // All three fields are bool, so the memberwise clone shares nothing with this object.
            return MemberwiseClone();
        }

        public virtual void Copy(AlmedexSignatureStatus from)
        {
            // A null or self copy leaves the flags unchanged.
            if (from == null || this == from)
                return;

            _signatureCleared = from.SignatureCleared;
            _signatureChanged = from.SignatureChanged;
            _seriesSigChanged = from.SeriesSigChanged;
        }
        #endregion
    }
}
