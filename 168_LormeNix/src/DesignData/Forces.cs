/*
 * Holds four float force values (stress, axial, shear, moment) and a ForceType, and supports
 * resetting, copying, cloning, undo/redo capture and binary persistence. Undo/redo and persistence
 * bypass the property setters and work on the private fields directly. Both use the same fixed
 * member order: stress, axial, shear, moment, then type. PrimitivesIn must read in the same order
 * that PrimitivesOut writes, and SetData expects exactly the layout GetData builds.
 */
using System;
using LormeNix.Persistence.Utilities;
using System.Collections;
namespace LormeNix.DesignData
{
    [Serializable]
    public sealed class Forces : ICloneable, ISpecializedUndoRedoMemento, IMMDLFormatterPersist
    {
        public float fStress
        {
            get
            {
                return _fStress;
            }
            set
            {
                _fStress = value;
            }
        }
        public float fAxial
        {
            get
            {
                return _fAxial;
            }
            set
            {
                _fAxial = value;
            }
        }
        public float fShear
        {
            get
            {
                return _fShear;
            }
            set
            {
                _fShear = value;
            }
        }
        public float fMoment
        {
            get
            {
                return _fMoment;
            }
            set
            {
                _fMoment = value;
            }
        }
        public ForceType iFType
        {
            get
            {
                return _iFType;
            }
            set
            {
                _iFType = value;
            }
        }

        /// <summary>
        /// Delegates to Initialize so a new instance matches a reset one: all four values zero and
        /// type FT_NONE.
        /// </summary>
        public Forces()
        {
            Initialize();
        }

        public void Initialize()
        {
            fStress = 0.0f;
            fAxial = 0.0f;
            fShear = 0.0f;
            fMoment = 0.0f;
            iFType = ForceType.FT_NONE;
        }

        public void Copy(Forces from)
        {
            // Returns without change on null or on self-copy; unlike Clone, this overwrites an
            // existing instance in place.
            if (from == null || this == from)
                return;

            this.fStress = from.fStress;
            this.fAxial = from.fAxial;
            this.fShear = from.fShear;
            this.fMoment = from.fMoment;
            this.iFType = from.iFType;
        }

        public object Clone()
        {
            // Shallow copy of all five fields, returned as object, so callers must cast back to
            // Forces.
            return this.MemberwiseClone();
        }

        #region ISpecializedUndoRedoMemento Members

        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            // Index 0 of the memento holds the four floats as one array and index 1 holds the
            // type; SetData reads these back by position, so reordering either side breaks undo.
            float[] memberForces = new float[] { _fStress, _fAxial, _fShear, _fMoment };

            object[] memberData = new object[] { memberForces, _iFType };

            return new UndoRedoMemento(memberData, true);
        }

        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
            // The casts assume the memento came from GetData; any other layout throws an invalid
            // cast or index exception.
            float[] memberForce = (float[])(((object[])memento.StateData)[0]);
            _fStress = memberForce[0];
            _fAxial = memberForce[1];
            _fShear = memberForce[2];
            _fMoment = memberForce[3];

            _iFType = (ForceType)(((object[])memento.StateData)[1]);
        }
        #endregion

        #region IMMDLFormatterPersist Members
        byte IMMDLFormatterPersist.CurrentClassVersion
        {
            get
            {
                // Version 0 is reported, and PrimitivesIn ignores fileVersion, so every stream is
                // read with the single layout below.
                return 0;
            }
        }

        void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
        {
            _fStress = primitiveTypeReader.ReadSingle();
            _fAxial = primitiveTypeReader.ReadSingle();
            _fShear = primitiveTypeReader.ReadSingle();
            _fMoment = primitiveTypeReader.ReadSingle();
            // The type is read as one byte, matching the byte cast in PrimitivesOut.
            _iFType = (ForceType)primitiveTypeReader.ReadByte();
        }

        void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
        {
            primitiveTypeWriter.Write(_fStress);
            primitiveTypeWriter.Write(_fAxial);
            primitiveTypeWriter.Write(_fShear);
            primitiveTypeWriter.Write(_fMoment);
            primitiveTypeWriter.Write((byte)_iFType);
        }

        void IMMDLFormatterPersist.FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
        {

        }

        /// <summary>
        /// Returns no named fields; all state travels through the primitive methods above.
        /// </summary>
        IList IMMDLFormatterPersist.FieldsOut()
        {
            return null;
        }
        #endregion

        #region Private_Field
        private float _fStress,
                      _fAxial,
                      _fShear,
                      _fMoment;
        private ForceType _iFType;

        #endregion
    }
}
