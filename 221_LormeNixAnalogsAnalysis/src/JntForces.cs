/*
 * A list of full joint results typed as JntForce and exposed through two interfaces. Each
 * interface view is a fresh copy of the list. Copy clones every entry through JntForce.Copy, Clone
 * deep-clones the list, and primitive persistence writes a count and then six singles per entry.
 * Initialize clears an existing list in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.Defaults;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
    [Serializable]
    public class JntForces : IAlmedexJntForces, IJntForces, ICloneable, IMMDLFormatterPersist, ISerializable
	{
        private List<JntForce> _forces;

        /// <summary>
        /// The strongly typed list itself. Edits through it change this object, unlike edits to the
        /// interface views.
        /// </summary>
        public List<JntForce> forces
        {
            get { return this._forces; }
            set { this._forces = value; }
        }

        /// <summary>
        /// Builds a new list on each call, so adding or removing through it does not change the
        /// stored forces, though the entries are the same objects.
        /// </summary>
        public IList<IJntForce> Forces => forces.Cast<IJntForce>().ToList();

		/// <summary>
		/// The same kind of fresh copy as Forces, typed for the other interface.
		/// </summary>
		IList<IAlmedexJntForce> IAlmedexJntForces.Forces => forces.Cast<IAlmedexJntForce>().ToList();

        public JntForces()
		{
            this.Initialize();
		}

		public virtual void Initialize()
		{
            // Clearing in place also empties any list already obtained through forces.
            if (this._forces == null)
                this._forces = new List<JntForce>();
            else
                this._forces.Clear();
		}

        public virtual void Copy(JntForces from)
        {
            if (null == from || this == from)
                return;

            // Copy clears first, so it replaces the current entries instead of appending.
            Initialize();
            int count = from.forces.Count;
            for (int i = 0; i < count; i++)
            {
                JntForce clonedForce = new JntForce();
                // JntForce.Copy carries all six values, unlike the reaction-only copy in
                // EngJntForces.
                clonedForce.Copy(from.forces[i]);
                this.forces.Add(clonedForce);
            }
        }

		#region ICloneable Members

		public virtual object Clone()
		{
			JntForces jntForces = (JntForces)this.MemberwiseClone();
            // Replaces the list reference shared by MemberwiseClone with the result of
            // CloneHelper.DeepClone.
            jntForces.forces = CloneHelper.DeepClone<JntForce>(this.forces);
            return jntForces;
		}

		#endregion

        #region MMDLFormatter
        #region IMMDLFormatterPersist Members

        void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
        {
            // Reads the count written by PrimitivesOut, then that many six-single records.
            int numForces = primitiveTypeReader.ReadInt32();
            this._forces = new List<JntForce>(numForces);
            for (int i = 0; i < numForces; i++)
            {
                JntForce jntForce = new JntForce();
                ((IMMDLFormatterPersist)jntForce).PrimitivesIn(primitiveTypeReader, fileVersion);
                this._forces.Add(jntForce);
            }
        }

        void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
        {
            primitiveTypeWriter.Write(this._forces.Count);
            // Every entry writes its six singles in turn after the count, matching what
            // PrimitivesIn reads back.
            foreach (JntForce jntForce in this._forces)
            {
                ((IMMDLFormatterPersist)jntForce).PrimitivesOut(primitiveTypeWriter);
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

        // This member is necessary because [Serializable] does not work on interfaces.
        protected JntForces(SerializationInfo info, StreamingContext context)
        {
            // See the .Utilities assembly for details, but basically we use reflection to set any primitive fields..
            Foundation.Utilities.Serialization.SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Writes field data through SerializationHelper, paired with the protected deserialization
        /// constructor.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // See the .Utilities assembly for details, but basically we use reflection to get any primitive fields..
            Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion
	}
}
