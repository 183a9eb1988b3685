using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Xml;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces.Messages;
using Lormenix.Design;

namespace Daldaren.Engineering
{
    /// <summary>
    /// The base of a design material detail: holds the material, its selection, design status and
    /// messages; a kind of member's detail makes its new instances and writes its own XML part.
    /// </summary>
    [Serializable]
    public abstract class DesignMaterialDetailBase : IDesignMaterialDetail, ISerializable
    {
        protected DesignMaterialDetailBase(IDesignMaterial designMaterial, MaterialDesignStatus designStatus)
        {
            DesignMaterial = designMaterial;
            DesignStatus = designStatus;
            MessagesFull = new MessageCollection();
        }

        /// <summary>
        /// A copy of the source's material with the given selection, messages and status.
        /// </summary>
        protected DesignMaterialDetailBase(DesignMaterialDetailBase source, bool isSelected, MessageCollection messages, MaterialDesignStatus designStatus)
        {
            DesignMaterial = source.DesignMaterial;
            Selected = isSelected;
            MessagesFull = messages;
            DesignStatus = designStatus;
        }

        protected DesignMaterialDetailBase(SerializationInfo info, StreamingContext context)
        {
            DesignMaterial = (IDesignMaterial)info.GetValue("DesignMaterial", typeof(IDesignMaterial));
            Selected = info.GetBoolean("Selected");
            DesignStatus = (MaterialDesignStatus)info.GetValue("DesignStatus", typeof(MaterialDesignStatus));
            MessagesFull = (MessageCollection)info.GetValue("MessagesFull", typeof(MessageCollection));
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("DesignMaterial", DesignMaterial);
            info.AddValue("Selected", Selected);
            info.AddValue("DesignStatus", DesignStatus);
            info.AddValue("MessagesFull", MessagesFull);
        }

        public IDesignMaterial DesignMaterial { get; }

        public bool Selected { get; }

        public MaterialDesignStatus DesignStatus { get; }

        public MessageCollection MessagesFull { get; }

        public abstract IDesignMaterialDetail NewInstance(IDesignMaterial designMaterial);

        public abstract IDesignMaterialDetail NewInstance(bool isSelected);

        public abstract IDesignMaterialDetail NewInstance(MaterialDesignStatus designStatus);

        public abstract IDesignMaterialDetail NewInstance(MessageCollection newMessages, MaterialDesignStatus designStatus);

        /// <summary>
        /// Writes what the kind of detail adds to the member's design XML (its hangers, at the
        /// member's end).
        /// </summary>
        protected abstract void WriteDesignSpecificXMLContents(XmlTextWriter writer, ArrayList hangers, float memberend);
    }
}
