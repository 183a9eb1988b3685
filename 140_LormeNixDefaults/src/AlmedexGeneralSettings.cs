/*
 * Stores general truss settings: the application type, an uninhabitable-attic flag and the input
 * method. Initialize sets the application type to its default and the input method to Shape, and
 * the constructor calls it. Clone makes a memberwise copy, while Copy assigns each of the three
 * values from another instance.
 */
using System;


namespace LormeNix.Defaults
{
    [Serializable()]
    public abstract class AlmedexGeneralSettings : System.ICloneable
    {
        #region Member Variables
        private TrussApplicationType _trussApplicationType;
        private bool _isUninhabitableAttic;
        private InputMethod _inputMethod;
        #endregion Member Variables

        #region Properties
        public TrussApplicationType TrussApplicationType
        {
            get { return _trussApplicationType; }
            set { _trussApplicationType = value; }
        }

        public bool IsUninhabitableAttic
        {
            get { return _isUninhabitableAttic; }
            set { _isUninhabitableAttic = value; }
        }


        public InputMethod InputMethod
        {
            get { return _inputMethod; }
            set { _inputMethod = value; }
        }
        #endregion Properties

        #region Constructors
        public AlmedexGeneralSettings()
        {
            Initialize();
        }
        #endregion Constructors

        #region Methods

        public virtual void Initialize()
        {
            // IsUninhabitableAttic is not reset here, so on construction it stays at the bool
            // default, false.
            TrussApplicationType = default(TrussApplicationType);
            InputMethod = InputMethod.Shape;
        }

        public virtual object Clone()
        {
            // Shallow copy of every field, including any that a derived class adds.
            return MemberwiseClone();
        }

        public virtual void Copy(AlmedexGeneralSettings from)
        {
            // ReferenceEquals is used so self-copy is skipped without going through any equality
            // operator.
            if (from == null || ReferenceEquals(this, from)) 
                return;
            TrussApplicationType = from.TrussApplicationType;
            IsUninhabitableAttic = from.IsUninhabitableAttic;
            InputMethod = from.InputMethod;
        }
        #endregion Methods
    }
}
