/*
 * Stores four floor vibration figures as floats, all set to zero by Initialize. Clone gives a
 * field-by-field duplicate, and Copy overwrites this object from another instance.
 */
using System;

namespace LormeNix.Defaults
{
    [Serializable()]
    public class VibrationProperties : ICloneable
    {
        float floorVibrChkRatio;
        float floorVibrControlledSpan;
        float distribFactor;
        float effectiveEI;

        public float FloorVibrChkRatio
        {
            get { return this.floorVibrChkRatio; }
            set { this.floorVibrChkRatio = value; }
        }
        public float FloorVibrControlledSpan
        {
            get { return this.floorVibrControlledSpan; }
            set { this.floorVibrControlledSpan = value; }
        }
        public float DistribFactor
        {
            get { return this.distribFactor; }
            set { this.distribFactor = value; }
        }
        public float EffectiveEI
        {
            get { return this.effectiveEI; }
            set { this.effectiveEI = value; }
        }

        public VibrationProperties()
        {
            // Initialize is virtual, so a derived override runs here before the derived
            // constructor body.
            this.Initialize();
        }

        public virtual void Initialize()
        {
            FloorVibrChkRatio = 0.0f;
            FloorVibrControlledSpan = 0.0f;
            DistribFactor = 0.0f;
            EffectiveEI = 0.0f;
        }

        public virtual object Clone()
        {
            // MemberwiseClone is enough because every field is a float value type, so the clone
            // shares no state with the original.
            return this.MemberwiseClone();
        }

        public virtual void Copy(VibrationProperties from)
        {
            // A null source or a copy onto itself returns without changing anything; otherwise
            // only these four values are copied.
            if ((from == null) || (ReferenceEquals(this, from)))
                return;

            this.FloorVibrChkRatio = from.FloorVibrChkRatio;
            this.FloorVibrControlledSpan = from.FloorVibrControlledSpan;
            this.DistribFactor = from.DistribFactor;
            this.EffectiveEI = from.EffectiveEI;
        }
    }

}
