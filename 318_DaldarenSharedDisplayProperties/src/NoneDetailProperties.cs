/*
 * Represents a detail slot that holds no detail. It has no fields of its own, its default-value
 * initialization does nothing, and Copy returns a fresh instance. SameDetailProperties counts any
 * other NoneDetailProperties as equal, so two unused details always compare as the same.
 * Serialization goes both ways through SerializeHelper on this instance.
 */
using LormeNix.ModeledTruss.Details;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Represents "Not Used" detail property.
    /// </summary>
    [Serializable]
    public class NoneDetailProperties : PropertiesBase, IPersist, ISerializable, IRoofTrussDetailProperty
    {
        #region Constructors

        public NoneDetailProperties()
            : base()
        {
        }

        /// <summary>
        /// src is never read. The copy gets only what the default constructor sets up.
        /// </summary>
        public NoneDetailProperties(NoneDetailProperties src)
            : this()
        {
        }

        #endregion Constructors

        #region IRoofTrussDetailProperty Members

        public override void InitializeDefaultValues()
        {
        }

        public IRoofTrussDetailProperty Copy()
        {
            return new NoneDetailProperties(this);
        }

        /// <summary>
        /// Equality depends only on the runtime type. Null or any other detail property gives
        /// false.
        /// </summary>
        public bool SameDetailProperties(object obj)
        {
            return obj is NoneDetailProperties;
        }

        #endregion IRoofTrussDetailProperty Members

        #region Serializable Impl.

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        protected NoneDetailProperties(SerializationInfo info, StreamingContext context)
        {
            // State is restored by SerializeHelper.DataIn from info, not by a base deserialization
            // constructor.
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Serializable
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This is the counterpart of DataIn in the deserialization constructor, so both must
            // handle the same data.
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion Serializable Impl.
    }
}
