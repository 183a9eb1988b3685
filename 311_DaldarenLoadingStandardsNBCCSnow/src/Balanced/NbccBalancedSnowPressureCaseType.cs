using LormeNix.DisplayProperties;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using System;
using System.Runtime.Serialization;

namespace Daldaren.LoadingStandards.NBCC.Snow.Balanced
{
    /// <summary>
    /// Balanced snow condition pressure case type.
    /// </summary>
    [Serializable]
    [GuaranteedImmutableAttribute]
    public sealed class NBCCBalancedSnowPressureCaseType : PressureCaseType, IObjectReference
    {
        /// <summary>
        /// Lazily created and not synchronized; IsEqual compares by type, so a duplicate instance
        /// from a race still compares equal.
        /// </summary>
        private static NBCCBalancedSnowPressureCaseType singleton;

        public static NBCCBalancedSnowPressureCaseType GetInstance()
        {
            if (singleton == null)
            {
                singleton = new NBCCBalancedSnowPressureCaseType();
            }

            return singleton;
        }

        private NBCCBalancedSnowPressureCaseType()
        { }

        #region PressureCaseType Members

        public override Direction WindDirection
        {
            // A balanced load has no wind direction; West is a fixed value, so callers must not
            // read a wind direction from the balanced case.
            get { return Direction.West; }
        }

        public override bool IsEqual(IPressureCaseType pressureCaseType)
        {
            if (pressureCaseType == null) return false;
            return pressureCaseType is NBCCBalancedSnowPressureCaseType;
        }

        #endregion

        #region IObjectReference Members

        public object GetRealObject(StreamingContext context)
        {
            // Deserialized copies collapse back to the shared singleton.
            return GetInstance();
        }

        #endregion
    }
}
