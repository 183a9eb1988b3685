using System;

namespace LormeNix.Camber
{
    /// <summary>
    /// This class contains all of the camber relevant data which is
    /// common to all chord types.  It is intended to be as data agnostic
    /// as possible.  It does not reference any Modeling types directly.
    /// </summary>
    [Serializable]
    public class CAMdeflection : ICloneable
    {
		//
		// Fields
		//

        private CAMparameters _params;

        /// <summary>
        /// Deflection load case, maximum absolute value and span flag stored alongside the camber
        /// parameters.
        /// </summary>
        private int _deflLoadCase;
        private float _absolute;
        private bool _singleSpan;

        //
		// Camber Method Parameters
		//

        public CAMMethod CamMethod
        {
            set { _params.CamberMethod = value; }
            get { return _params.CamberMethod; }
        }
        public CAMFinesse CamFinesse
        {
            set { _params.CamberFinesse = value; }
            get { return _params.CamberFinesse; }
        }
        public bool IsCambered
        {
            set { _params.IsCamberApplied = value; }
            get { return _params.IsCamberApplied; }
        }

        public int DeflLoadCase
        {
            set { _deflLoadCase = value; }
            get { return _deflLoadCase; }
        }
        public float MxAbsolute
        {
            set { _absolute = value; }
            get { return _absolute; }
        }
        public bool IsSingleSpan
        {
            set { _singleSpan = value; }
            get { return _singleSpan; }
        }

        /// <summary>
        /// Marks camber applied by reverse deflection with no cutting change; Initialize calls it,
        /// so a new object starts cambered.
        /// </summary>
        public void SetMethodParams()
        {
            _params.IsCamberApplied = true;
            _params.CamberMethod = CAMMethod.REVERSE_DEFLECTION;
            _params.CamberFinesse = CAMFinesse.NO_CUTTING_CHANGE;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CAMdeflection()
        {
            Initialize();
        }

        /// <summary>
        /// Sets up the attributes when first constructed
        /// </summary>
        public virtual void Initialize()
        {
            // _params must be created before SetMethodParams, which writes into it.
            _params = new CAMparameters();
            SetMethodParams();
            
            DeflLoadCase = 0;
            MxAbsolute = 0.0f;
            IsSingleSpan = false;
        }

        /// <summary>
        /// This copy constructor effectively mimics a true value copy
        /// as compared to a shallow copy.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            CAMdeflection retObj = (CAMdeflection)this.MemberwiseClone();
            // Clones _params too, or both objects would share one parameter set.
            retObj._params = (CAMparameters)this._params.Clone();
            return retObj;
        }
        public virtual void Copy(CAMdeflection from)
        {
            if (from == null || this == from)
                return;

            DeflLoadCase = from.DeflLoadCase;
            MxAbsolute = from.MxAbsolute;
            IsSingleSpan = from.IsSingleSpan;
            // Copies into the existing _params instead of taking the other's reference.
            _params.Copy(from._params);
        }        
    }
}
