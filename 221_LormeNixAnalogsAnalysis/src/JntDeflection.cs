/*
 * An immutable-from-outside record of one joint's X deflection, Y deflection and Z rotation. Its
 * values are set only by the constructor, Copy from another JntDeflection, or primitive reading,
 * and they are written as three singles in that order.
 */
using System;
using SCG = System.Collections.Generic;
using System.Collections;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
    [Serializable]
    public sealed class JntDeflection : IJntDeflection, ICloneable, IMMDLFormatterPersist, ISpecializedUndoRedoMementoSkip
    {
        /// <summary>
        /// Unused by the shown code. Every instance built here goes through the three-value
        /// constructor.
        /// </summary>
        private JntDeflection()
        {

        }

        public JntDeflection(float x, float y, float z)
        {
            this._deflnX = x;
            this._deflnY = y;
            this._rotn = z;
        }

        /// <summary>
        /// Read-only properties; the fields change only through Copy or PrimitivesIn.
        /// </summary>
        public float DeflectionX => _deflnX;

        public float DeflectionY => _deflnY;

        public float RotationZ => _rotn;

        private float _deflnX, _deflnY, _rotn;

        #region IJntDeflection methods

        public void Copy(IJntDeflection from)
        {
            if (null == from || this == from)
                return;

            // A source of another IJntDeflection type is ignored, leaving the values unchanged.
            JntDeflection jntDefln = from as JntDeflection;
            if (null != jntDefln)
            {
                this._deflnX = jntDefln._deflnX;
                this._deflnY = jntDefln._deflnY;
                this._rotn = jntDefln._rotn;
            }
        }
        #endregion

        #region ICloneable members
        public object Clone()
        {
            // The three float fields are copied by value, so the clone is independent.
            return this.MemberwiseClone();
        }
        #endregion

        #region MMDLFormatter
        #region IMMDLFormatterPersist Members

        /// <summary>
        /// Field order X, Y, rotation must match PrimitivesOut.
        /// </summary>
        void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
        {
            this._deflnX = primitiveTypeReader.ReadSingle();
            this._deflnY = primitiveTypeReader.ReadSingle();
            this._rotn = primitiveTypeReader.ReadSingle();
        }

        void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
        {
            primitiveTypeWriter.Write(this._deflnX);
            primitiveTypeWriter.Write(this._deflnY);
            primitiveTypeWriter.Write(this._rotn);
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
                // Version 0 is passed back on read; PrimitivesIn ignores it.
                return (byte)0;
            }
        }
        #endregion
        #endregion
    }
}
