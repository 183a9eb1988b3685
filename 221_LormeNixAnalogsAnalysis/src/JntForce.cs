/*
 * A full joint result with X and Y deflection, rotation and three reactions, all mutable.
 * IsDefaultInstance uses distance and angle tolerances for the motions and a force tolerance for
 * the reactions. Copy, primitive persistence and the undo/redo memento all handle the same six
 * floats in the same fixed order: deflection X, deflection Y, rotation, then reaction X, Y, Z.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using LormeNix.Persistence.Utilities;
using LormeNix.Geometry.Utilities;
using LormeNix.Foundation.Units;

namespace LormeNix.Analogs.Analysis
{
    [Serializable]
    public sealed class JntForce : IAlmedexJntForce, IJntForce, ICloneable, IMMDLFormatterPersist, ISpecializedUndoRedoMemento
    {
        /// <summary>
        /// Converted from 0.05 in the current force unit once, at type initialization.
        /// </summary>
        private static float ToleranceForce = UnitsAPI.ConvertToInternal<ForceMeasurementUnit, float>(0.05f, Defaults.Units.Current.ForceMeasurementUnit);
        private float _deflnX, _deflnY, _rotn;
        private float _reacX, _reacY, _reacZ;

        /// <summary>
        /// The f-prefixed properties wrap the fields, and the interface properties below route
        /// through them, so both names read and write the same storage.
        /// </summary>
        public float fdeflnX { get { return _deflnX; } set { _deflnX = value; } }
        public float fdeflnY { get { return _deflnY; } set { _deflnY = value; } }
        public float fRotn { get { return _rotn; } set { _rotn = value; } }
        public float fReacX { get { return _reacX; } set { _reacX = value; } }
        public float fReacY { get { return _reacY; } set { _reacY = value; } }
        public float fReacZ { get { return _reacZ; } set { _reacZ = value; } }

        #region IJntForce implementation
        public float DeflectionX { get { return fdeflnX; } set { fdeflnX = value; } }
        public float DeflectionY { get { return fdeflnY; } set { fdeflnY = value; } }
        public float RotationZ { get { return fRotn; } set { fRotn = value; } }

        public float ReactionX { get { return fReacX; } set { fReacX = value; } }
        public float ReactionY { get { return fReacY; } set { fReacY = value; } }
        public float ReactionZ { get { return fReacZ; } set { fReacZ = value; } }
        #endregion

        public JntForce()
        {
        }

        /// <summary>
        /// Sets only the reactions. The deflections and rotation keep their default of 0.
        /// </summary>
        public JntForce(float x, float y, float z)
        {
            this._reacX = x;
            this._reacY = y;
            this._reacZ = z;
        }

        #region IJntForce methods

        /// <summary>
        /// Zeros all six values. Afterwards IsDefaultInstance returns true.
        /// </summary>
        public void Initialize()
        {
            this.fdeflnX = 0;
            this.fdeflnY = 0;
            this.fRotn = 0;
            this.fReacX = 0;
            this.fReacY = 0;
            this.fReacZ = 0;
        }

        /// <summary>
        /// Deflections use Tolerance.SmallDistance and rotation uses Tolerance.SmallAngle, while
        /// all three reactions, Z included, use the force tolerance. Any one value outside its
        /// tolerance makes the result false.
        /// </summary>
        public bool IsDefaultInstance()
        {
            if (!Tolerance.IsNearZero(this.fdeflnX, Tolerance.SmallDistance))
                return false;
            if (!Tolerance.IsNearZero(this.fdeflnY, Tolerance.SmallDistance))
                return false;
            if (!Tolerance.IsNearZero(this.fRotn, Tolerance.SmallAngle))
                return false;
            if (Math.Abs(this.fReacX) > ToleranceForce)
                return false;
            if (Math.Abs(this.fReacY) > ToleranceForce)
                return false;
            if (Math.Abs(this.fReacZ) > ToleranceForce)
                return false;

            return true;
        }

        public void Copy(IJntForce from)
        {
            if (from == null || this == from)
                return;

            // Only another JntForce is copied. Any other IJntForce leaves this object unchanged.
            JntForce jntForce = from as JntForce;
            if (jntForce != null)
            {
                this.fdeflnX = jntForce.fdeflnX;
                this.fdeflnY = jntForce.fdeflnY;
                this.fRotn = jntForce.fRotn;
                this.fReacX = jntForce.fReacX;
                this.fReacY = jntForce.fReacY;
                this.fReacZ = jntForce.fReacZ;
            }
        }

        #endregion

        #region ICloneable members

        public object Clone()
        {
            // Every field is a float, so the memberwise copy is fully independent.
            return this.MemberwiseClone();
        }

        #endregion

        #region MMDLFormatter
        #region IMMDLFormatterPersist Members

        /// <summary>
        /// Six singles in the same order as PrimitivesOut. The layout differs from EngJntForce's
        /// three-value layout, so the two formats are not interchangeable.
        /// </summary>
        void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
        {
            this._deflnX = primitiveTypeReader.ReadSingle();
            this._deflnY = primitiveTypeReader.ReadSingle();
            this._rotn = primitiveTypeReader.ReadSingle();
            this._reacX = primitiveTypeReader.ReadSingle();
            this._reacY = primitiveTypeReader.ReadSingle();
            this._reacZ = primitiveTypeReader.ReadSingle();
        }

        void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
        {
            primitiveTypeWriter.Write(this._deflnX);
            primitiveTypeWriter.Write(this._deflnY);
            primitiveTypeWriter.Write(this._rotn);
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

        byte IMMDLFormatterPersist.CurrentClassVersion
        {
            get
            {
                return (byte)0;
            }
        }
        #endregion
        #endregion

        #region ISerializedUndoRedoMemento Members

        LormeNix.Persistence.Utilities.UndoRedoMemento LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento.GetData()
        {
            // Packs the six values into one Single array inside an object array, in the order
            // SetData indexes them.
            return new UndoRedoMemento(new object[] 
                                               {  new Single[] {this._deflnX, this._deflnY, this._rotn, this._reacX, this._reacY, this._reacZ}
                                               },
                                               true);
        }

        void LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento.SetData(LormeNix.Persistence.Utilities.UndoRedoMemento memento)
        {
            // Expects the exact shape produced by GetData: element 0 is a Single array of length
            // 6, or the casts or indexing throw.
            Single[] stateData = (Single[])((object[])memento.StateData)[0];
            this._deflnX = stateData[0];
            this._deflnY = stateData[1];
            this._rotn = stateData[2];
            this._reacX = stateData[3];
            this._reacY = stateData[4];
            this._reacZ = stateData[5];
        }
        #endregion
	}
}
