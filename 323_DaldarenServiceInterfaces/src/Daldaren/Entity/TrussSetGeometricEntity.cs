/*
 * Abstract serializable base for named entities. It offers a copy constructor, and both directions
 * of serialization go through SerializeHelper.
 */
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Entity {
    [Serializable()]
    public abstract class TrussSetGeometricEntity : IPersist, ISerializable {
        private string name;
        public string Name {
            get {
                return name;
            }
            set {
                name = value;
            }
        }

        public TrussSetGeometricEntity() {
        }

        // copy constructors
        public TrussSetGeometricEntity(TrussSetGeometricEntity l) {
            // Only the name is copied. Strings are immutable, so sharing the reference is
            // harmless.
            name = l.name;
        }

        // Serialization
        protected TrussSetGeometricEntity(SerializationInfo info, StreamingContext context) => SerializeHelper.DataIn(this, info, context);

        /// <summary>
        /// Virtual so that derived types can extend what is written. The protected constructor
        /// reads the data back through SerializeHelper.DataIn, which pairs with this DataOut call.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) => SerializeHelper.DataOut(this, info, context);
    }
}
