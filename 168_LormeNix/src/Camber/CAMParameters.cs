namespace LormeNix.Camber
{
    using System;
    using LormeNix.Camber;

    /// <summary>
    /// Summary description for CAMparameters.
    /// </summary>
    [Serializable]
    public class CAMparameters : ICloneable
    {
        /// <summary>
        /// Camber switches; start as not applied, UNKNOWN method and UNDEFINED finesse.
        /// </summary>
        private bool _isCamberApplied;
        private CAMMethod _camberMethod;
        private CAMFinesse _camberFinesse;

        public bool IsCamberApplied
        {
            set { _isCamberApplied = value; }
            get { return _isCamberApplied; }
        }
        public CAMMethod CamberMethod
        {
            set { _camberMethod = value; }
            get { return _camberMethod; }
        }
        public CAMFinesse CamberFinesse
        {
            set { _camberFinesse = value; }
            get { return _camberFinesse; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CAMparameters( )
        {
            Initialize();
        }

        /// <summary>
        /// Initializes the members for default constructor
        /// </summary>
        public virtual void Initialize()
        {                       
            IsCamberApplied = false;
            CamberMethod = CAMMethod.UNKNOWN;
            CamberFinesse = CAMFinesse.UNDEFINED;
        }

        /// <summary>
        /// This copy constructor effectively mimics a true value copy
        /// as compared to a shallow copy.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }
        public virtual void Copy(CAMparameters from)
        {
            // Null or self copy is a no-op.
            if (from == null || this == from)
                return;

            IsCamberApplied = from.IsCamberApplied;
            CamberMethod = from.CamberMethod;
            CamberFinesse = from.CamberFinesse;
        }    
    }
}
