/*
 * Owns one TurboWeb object and keeps it separate between instances. Initialize creates it, and the
 * constructor calls Initialize. Clone gives the copy a cloned TurboWeb instead of a shared
 * reference, and Copy moves values into the existing TurboWeb through TurboWeb.Copy.
 */
using System;

namespace LormeNix.Defaults
{
    [Serializable()]
    public abstract class AlmedexWebOptimisationOptions : System.ICloneable
    {
        #region Member Variables
        private TurboWeb _turboWeb;
        #endregion Member Variables

        #region Properties
        public TurboWeb TurboWeb
        {
            get { return _turboWeb; }
            set { _turboWeb = value; }
        }

        #endregion Properties

        #region Constructors
        public AlmedexWebOptimisationOptions()
        {
            Initialize();
        }
        #endregion Constructors

        public virtual void Initialize()
        {
            // Copy and Clone both dereference this object, so it must be set before either is
            // called.
            TurboWeb = new TurboWeb();
        }

        #region ICloneable Members
        public virtual object Clone()
        {
            // First Copy the reference and value types
            AlmedexWebOptimisationOptions webOptimization = (AlmedexWebOptimisationOptions)MemberwiseClone();

            //Now copy the complex types that are owned, i.e. the reference types
            webOptimization.TurboWeb = (TurboWeb)TurboWeb.Clone();     

            // Returns a copy whose TurboWeb is its own.
            return webOptimization;
        }
        #endregion ICloneable Members

        public virtual void Copy(AlmedexWebOptimisationOptions from)
        {
            if (from == null || this == from) return;
            // Writes into the current TurboWeb rather than swapping the reference, so any outside
            // holder of that object sees the new values.
            TurboWeb.Copy(from.TurboWeb);
        }
    }
}
