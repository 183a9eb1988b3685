/*
 * Holds a single design default, whether the creep factor is overridden for corner rafters, using
 * the same Initialize, Clone and Copy pattern as the other settings classes.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.JobManSettings
{
    [Serializable]
    public class DesignOptionDefaults : ICloneable
    {
        private bool _overrideCreepFactorForCornerRafters;

        #region "DesignOptionDefaults implementation"

        public DesignOptionDefaults()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            _overrideCreepFactorForCornerRafters = false;
        }

        #endregion

        #region "ISerializable Members"

        /// <summary>
        /// Builds an instance from serialized data: Initialize sets the default false first, then
        /// SerializationHelper.SetFields is applied with info and context.
        /// </summary>
        public  DesignOptionDefaults(SerializationInfo info, StreamingContext context)
        {
            Initialize();
            SerializationHelper.SetFields(this, info, context);
        }

        #endregion

        public bool OverrideCreepFactorForCornerRafters
        {
            get { return _overrideCreepFactorForCornerRafters; }
            set { _overrideCreepFactorForCornerRafters = value; }
        }

        #region "ICloneable Members"

        /// <summary>
        /// MemberwiseClone is a complete copy here, since the only field is a bool.
        /// </summary>
        public virtual object Clone()
        {
            return (DesignOptionDefaults)this.MemberwiseClone();
        }

        public virtual void Copy(DesignOptionDefaults from)
        {
            if (from == null || (object)this == (object)from)
            {
                return;
            }
            this.OverrideCreepFactorForCornerRafters = from.OverrideCreepFactorForCornerRafters;
        }

        #endregion
    }

}
