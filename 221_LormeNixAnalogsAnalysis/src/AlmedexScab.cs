/*
 * Holds a list of Member objects for a scab, with nScabs reporting its size, or 0 when the list is
 * null. Initialize, called from the public constructor, empties the list in place. The
 * serialization constructor instead restores fields through SerializationHelper and does not call
 * Initialize. Copy and Clone move members through ExtendedList's shallow helpers.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Pieces;

namespace LormeNix.Analogs.Analysis
{
    [Serializable]
    public abstract class AlmedexScab : ICloneable
    {
        #region Properties

        public int nScabs
        {
            get
            {
                if (this.mpArray == null) { return 0; }
                return this.mpArray.Count;
            }
        }

        private ExtendedList<Member> _mpArray = new ExtendedList<Member>();
        public ExtendedList<Member> mpArray { get { return _mpArray; } set { _mpArray = value; } }
        #endregion

        #region Constructors

        public AlmedexScab()
        {
            this.Initialize();
        }

        #endregion

        #region Serialisation

        protected AlmedexScab(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        #endregion

        #region Methods

        public virtual void Initialize()
        {
            if (mpArray == null)
            {
                this.mpArray = new ExtendedList<Member>();
            }
            else
            {
                this.mpArray.Clear();
            }
        }

        public virtual void Copy(AlmedexScab from)
        {
            // Returning when from is this keeps a list from being copied onto itself.
            if (from == null || this == from) { return; }

            this.mpArray.ShallowCopy((ExtendedList<Member>)from.mpArray);
        }

        public virtual object Clone()
        {
            AlmedexScab clone = (AlmedexScab)this.MemberwiseClone();
            // Replaces the list reference that MemberwiseClone copied with the result of
            // ShallowClone.
            clone.mpArray = (ExtendedList<Member>)this.mpArray.ShallowClone();

            return clone;
        }
        #endregion
    }
}
