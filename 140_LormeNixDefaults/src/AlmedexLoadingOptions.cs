/*
 * Abstract base for loading options that leaves the top and bottom dead and live values and the
 * drag-load flag to derived classes. Initialize and Copy do nothing here, so a derived class
 * supplies the storage and the copying.
 */
using System;


namespace LormeNix.Defaults
{
    [Serializable()]
    public abstract class AlmedexLoadingOptions : IAlmedexLoadingOptions, ILoadingOptions, System.ICloneable
    {
        #region IAlmedexLoadingOptions Implementation
        public abstract double TopDead { get; set; }
        public abstract double TopLive { get; set; }
        public abstract double BotDead { get; set; }
        public abstract double BotLive { get; set; }
        public abstract bool RemoveDragLoads { get; set; }
        #endregion IAlmedexLoadingOptions Implementation

        #region Constructors
        /// <summary>
        /// Calls the virtual Initialize, so an override runs before the derived constructor body.
        /// </summary>
        public AlmedexLoadingOptions()
        {
            Initialize();
        }
        #endregion Constructors

        public virtual void Initialize()
        {
        }



        /// <summary>
        /// The base version copies nothing; values move between instances only through an override.
        /// </summary>
        public virtual void Copy(AlmedexLoadingOptions from)
        {
        }

        #region ICloneable Members
        public virtual object Clone()
        {
            return MemberwiseClone();
        }
        #endregion ICloneable Members
    }
}
