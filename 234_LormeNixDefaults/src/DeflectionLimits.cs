using System;

namespace LormeNix.Defaults
{
    #region DeflectionLimits Class
    /// <summary>
    /// Deflection formatted limits
    /// </summary>
    [Serializable]
    public class DeflectionLimits : ICloneable
    {

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public DeflectionLimits()
        {

        }

        /// <summary>
        /// Initializes the instance value (sets to default value).
        /// </summary>
        public void Initialize()
        {
            // Initialize resets an existing parameter object in place rather than replacing it, so
            // other holders of that reference see the reset.
            _loadsetName = "";
            _testNumber = 0;
            _activeLimitCriteria = false;
            if (_deflectionParam == null)
            {
                _deflectionParam = new DeflectionParameter();
            }
            else
            {
                _deflectionParam.Initialize();
            }
        }


        #endregion // Construction


        #region Fields

        /// <summary>
        /// Load set name.
        /// </summary>
        private String _loadsetName = "";

        /// <summary>
        /// Deflection test number
        /// </summary>
        private int _testNumber;

        private bool _activeLimitCriteria;

        private DeflectionParameter _deflectionParam = new DeflectionParameter();

        #endregion // Fields

        #region Properties

        /// <summary>
        /// Load set name
        /// </summary>
        public String LoadsetName
        {
            get { return _loadsetName; }
            set { _loadsetName = value; }
        }

        /// <summary>
        /// Deflection test number
        /// </summary>
        public int TestNumber
        {
            get { return _testNumber; }
            set { _testNumber = value; }
        }

        /// <summary>
        /// Determines if default deflection criteria is active
        /// </summary>
        public bool ActiveLimitCriteria
        {
            get { return _activeLimitCriteria; }
            set { _activeLimitCriteria = value; }
        }

        /// <summary>
        /// The deflection parameters specific to these limits
        /// </summary>
        public DeflectionParameter DeflectionParam
        {
            get { return _deflectionParam; }
            set { _deflectionParam = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Copy limits to this instance
        /// </summary>
        /// <param name="from">The limits to copy from</param>
        public virtual void Copy(DeflectionLimits from)
        {
            // A null source or copying onto itself leaves the instance unchanged.
            if (from == null || ReferenceEquals(this, from))
                return;

            _loadsetName = from.LoadsetName;
            _testNumber = from.TestNumber;
            _activeLimitCriteria = from.ActiveLimitCriteria;
            // Parameters are copied into this instance's own object rather than sharing from's, so
            // _deflectionParam must not be null here.
            _deflectionParam.Copy(from.DeflectionParam);
        }

        #endregion Methods

        #region Cloning

        /// <summary>
        /// Clone this instance. The new instance is does not share references with the original.
        /// </summary>
        /// <returns>The new instance.</returns>
        public object Clone()
        {
            // MemberwiseClone would share the parameter object, so it is replaced by its own
            // clone. The strings are immutable and can be shared.
            DeflectionLimits clone = (DeflectionLimits)this.MemberwiseClone();
            clone._deflectionParam = (DeflectionParameter)_deflectionParam.Clone();

            return clone;
        }

        #endregion Cloning
    }
    #endregion DeflectionLimits Class
}
