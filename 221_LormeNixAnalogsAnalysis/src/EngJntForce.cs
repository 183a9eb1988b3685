/*
 * A joint result that carries only three reaction components; the deflection and rotation members
 * always read as zero and ignore writes. It is written and read as three singles in X, Y, Z order,
 * and Copy and IsDefaultInstance look only at those three reactions.
 */
using System;
using SCG = System.Collections.Generic;
using System.Collections;
using LormeNix.Defaults;
using LormeNix.Foundation.Units;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
    [Serializable]
    public sealed class EngJntForce : IJntForce, ICloneable, IMMDLFormatterPersist, ISpecializedUndoRedoMementoSkip
    {
        /// <summary>
        /// The 0.05 force tolerance is converted from the current force unit once, when the type
        /// initializes.
        /// </summary>
        private static float ToleranceForce = UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(0.05f, Defaults.Units.Current.ForceMeasurementUnit);

        private EngJntForce()
        {

        }

        public EngJntForce(float x, float y, float z)
        {
            this._reacX = x;
            this._reacY = y;
            this._reacZ = z;
        }

        #region IJntForce implementation
        /// <summary>
        /// Deflection and rotation always return 0, and their setters discard the value.
        /// </summary>
        public float DeflectionX { get { return 0; } set { } }
        public float DeflectionY { get { return 0; } set { } }
        public float RotationZ { get { return 0; } set { } }
        private float _reacX, _reacY, _reacZ;
        public float ReactionX { get { return _reacX; } }
        public float ReactionY { get { return _reacY; } }
        public float ReactionZ { get { return _reacZ; } }
        #endregion

        #region IJntForce methods

        public void Initialize()
        {
        }

        /// <summary>
        /// Zero within tolerance in all three reactions. Z is checked against the force tolerance,
        /// not a moment tolerance.
        /// </summary>
        public bool IsDefaultInstance()
        {
            if (Math.Abs(this._reacX) > ToleranceForce)
                return false;
            if (Math.Abs(this._reacY) > ToleranceForce)
                return false;
            if (Math.Abs(this._reacZ) > ToleranceForce)
                return false;

            return true;
        }

        public void Copy(IJntForce from)
        {
            if (from == null || this == from)
                return;

            // A source of any other IJntForce type fails the cast and leaves this object
            // unchanged.
            EngJntForce engJntForce = from as EngJntForce;
            if (engJntForce != null)
            {
                this._reacX = engJntForce._reacX;
                this._reacY = engJntForce._reacY;
                this._reacZ = engJntForce._reacZ;
            }

        }
        #endregion

        #region ICloneable members

        public object Clone()
        {
            // All fields are floats, so the memberwise copy is fully independent of the original.
            return this.MemberwiseClone();
        }
        #endregion

        #region MMDLFormatter
        #region IMMDLFormatterPersist Members

        /// <summary>
        /// Reads X, Y, Z in the same order PrimitivesOut writes them. Changing either side without
        /// the other breaks files.
        /// </summary>
        void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
        {
            this._reacX = primitiveTypeReader.ReadSingle();
            this._reacY = primitiveTypeReader.ReadSingle();
            this._reacZ = primitiveTypeReader.ReadSingle();
        }

        void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
        {
            primitiveTypeWriter.Write(this._reacX);
            primitiveTypeWriter.Write(this._reacY);
            primitiveTypeWriter.Write(this._reacZ);
        }

        void IMMDLFormatterPersist.FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
        {
        }

        IList IMMDLFormatterPersist.FieldsOut()
        {
            return null;
        }

        /// <summary>
        /// Version 0 is passed back as fileVersion on read; PrimitivesIn does not branch on it.
        /// </summary>
        byte IMMDLFormatterPersist.CurrentClassVersion
        {
            get
            {
                return (byte)0;
            }
        }
        #endregion
        #endregion
    }
}
