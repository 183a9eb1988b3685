/*
 * A collection of joint deflections. Copy rebuilds each entry as a JntDeflection from its three
 * values, Clone deep-clones the list, and primitive persistence writes a count and then each
 * record. Initialize clears an existing list in place instead of replacing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Defaults;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
    [Serializable]
    public sealed class JntDeflections : IJntDeflections, ICloneable, IMMDLFormatterPersist, ISerializable
	{
        private List<IJntDeflection> _deflns;

        /// <summary>
        /// The setter swaps in any list, including null, which later calls such as Copy or
        /// PrimitivesOut would then dereference.
        /// </summary>
        public List<IJntDeflection> deflns
        {
            get { return _deflns; }
            set { _deflns = value; }
        }

        /// <summary>
        /// Exposes the stored list directly, so callers can add or remove entries.
        /// </summary>
        public IList<IJntDeflection> Deflections => _deflns;

        public JntDeflections()
        {
            this.Initialize();
        }

        public void Initialize()
        {
            // Clearing in place also empties any list reference previously handed out.
            if (_deflns == null)
                _deflns = new List<IJntDeflection>();
            else
                _deflns.Clear();
        }

		public void Copy(JntDeflections from)
		{
            if (null == from || this == from)
                return;

			// Copy replaces the entries rather than appending, because the list is cleared first.
			this.Initialize();
			int count = from._deflns.Count;
			for (int i = 0; i < count; i++)
			{
				// Reads through the interface, so a source entry of any IJntDeflection type is
				// turned into a JntDeflection.
				JntDeflection clonedDefln = new JntDeflection(from._deflns[i].DeflectionX, 
                    from._deflns[i].DeflectionY, from._deflns[i].RotationZ);

				this._deflns.Add(clonedDefln);
			}
		}

        #region ICloneable members
        public object Clone()
        {
            JntDeflections jntDeflns = (JntDeflections)this.MemberwiseClone();
            // Replaces the list shared by MemberwiseClone with the result of
            // CloneHelper.DeepClone.
            jntDeflns._deflns = CloneHelper.DeepClone<IJntDeflection>(this._deflns);
            return jntDeflns;
        }
        #endregion

        #region MMDLFormatter
        #region IMMDLFormatterPersist Members

        void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
        {
            // Reads the count that PrimitivesOut wrote, then that many three-single records.
            int nJntDeflns = primitiveTypeReader.ReadInt32();
            this._deflns = new List<IJntDeflection>(nJntDeflns);
            for (int i = 0; i < nJntDeflns; i++)
            {
                JntDeflection jntDefln = new JntDeflection(0.0f, 0.0f, 0.0f);
                ((IMMDLFormatterPersist)jntDefln).PrimitivesIn(primitiveTypeReader, fileVersion);
                this._deflns.Add(jntDefln);
            }
        }

        void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
        {
            primitiveTypeWriter.Write(this._deflns.Count);
            // Casts each entry to JntDeflection, so a list holding another type throws
            // InvalidCastException.
            foreach (JntDeflection jntDefln in this._deflns)
            {
                ((IMMDLFormatterPersist)jntDefln).PrimitivesOut(primitiveTypeWriter);
            }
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

        #region ISerialization Members


        /// <summary>
        /// Restores fields through SerializationHelper. Its pair is GetObjectData below.
        /// </summary>
        private JntDeflections(SerializationInfo info, StreamingContext context)
        {
            // See the .Utilities assembly for details, but basically we use reflection to set any primitive fields..
            Foundation.Utilities.Serialization.SerializationHelper.SetFields(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // See the .Utilities assembly for details, but basically we use reflection to get any primitive fields..
            Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion
    }
}
