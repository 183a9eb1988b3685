/*
 * A list of joint forces used for reaction results. Copy rebuilds each entry as an EngJntForce
 * from its three reactions. Clone deep-clones the list. Primitive persistence writes a count
 * followed by each force. Initialize empties an existing list in place, so anyone holding the list
 * sees it cleared.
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
    public class EngJntForces : IJntForces, ICloneable, IMMDLFormatterPersist, ISerializable
    {
        private List<IJntForce> _forces;

        /// <summary>
        /// The setter replaces the list reference and accepts null or lists of any IJntForce type.
        /// </summary>
        public List<IJntForce> forces
        {
            get { return this._forces; }
            set { this._forces = value; }
        }

        /// <summary>
        /// Returns the stored list itself, so changes made through it change this object.
        /// </summary>
        public IList<IJntForce> Forces => forces;

        public EngJntForces()
		{
            this.Initialize();
		}

		public virtual void Initialize()
		{
            // Clears an existing list in place instead of allocating, so lists obtained earlier
            // through forces or Forces become empty too.
            if (this._forces == null)
                this._forces = new List<IJntForce>();
            else
                this._forces.Clear();
		}

        public virtual void Copy(EngJntForces from)
        {
            if (from == null || this == from)
                return;

            // Clearing first makes a copy replace the current entries rather than append to them.
            Initialize();
            int count = from.forces.Count;
            for (int i = 0; i < count; i++)
            {
                // Only the three reactions are carried over. An entry of another IJntForce type
                // loses its deflection and rotation values in the copy.
                EngJntForce clonedForce =
                  new EngJntForce(from.forces[i].ReactionX,
                                    from.forces[i].ReactionY,
                                    from.forces[i].ReactionZ);
                this.forces.Add(clonedForce);
            }
        }

		#region ICloneable Members

		public virtual object Clone()
		{
			EngJntForces engJntForces = (EngJntForces)this.MemberwiseClone();
            // Replaces the list reference that MemberwiseClone shared with one produced by
            // CloneHelper.DeepClone.
            engJntForces.forces = CloneHelper.DeepClone<IJntForce>(this.forces);
            return engJntForces;
		}

		#endregion

        #region MMDLFormatter
        #region IMMDLFormatterPersist Members

        void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
        {
            // The stream holds a count and then that many three-single records, matching
            // PrimitivesOut.
            int numForces = primitiveTypeReader.ReadInt32();
            this._forces = new List<IJntForce>(numForces);
            for (int i = 0; i < numForces; i++)
            {
                EngJntForce engJntForce = new EngJntForce(0, 0, 0);
                ((IMMDLFormatterPersist)engJntForce).PrimitivesIn(primitiveTypeReader, fileVersion);
                this._forces.Add(engJntForce);
            }
        }

        void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
        {
            primitiveTypeWriter.Write(this._forces.Count);
            // The foreach casts each entry to EngJntForce, so the list must contain only that type
            // or InvalidCastException is thrown mid-write.
            foreach (EngJntForce jntForce in this._forces)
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
        protected EngJntForces(SerializationInfo info, StreamingContext context)
        {
            // See the .Utilities assembly for details, but basically we use reflection to set any primitive fields..
            Foundation.Utilities.Serialization.SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Field data goes through SerializationHelper, paired with the protected deserialization
        /// constructor above.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // See the .Utilities assembly for details, but basically we use reflection to get any primitive fields..
            Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion
	}
}
