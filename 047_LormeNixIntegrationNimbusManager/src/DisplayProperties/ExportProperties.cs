using LormeNix.DisplayProperties;
using LormeNix.Integration.Nimbus.DisplayProperties;
using LormeNix.Integration.Nimbus.Models;
using LormeNix.Integration.Nimbus.Resources;
using Daldaren.DBManagement.Oui;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.Runtime.Serialization;

namespace LormeNix.Integration.Nimbus.Manager.DisplayProperties

{
    /// <summary>
    /// Because the class implements ISerializable, deserialization goes through the private (info,
    /// context) constructor rather than field-by-field copying.
    /// </summary>
    [Serializable]
    public class ExportProperties : PropertiesBase, IPersist, ISerializable
    {
        /// <summary>
        /// -1 means no client has been chosen yet.
        /// </summary>
        private long _selectedClientId = -1;

        public ExportProperties()
        {
        }

        /// <summary>
        /// A copy constructor that carries over only the client id.
        /// </summary>
        public ExportProperties(ExportProperties source)
        {
            _selectedClientId = source._selectedClientId;
        }

        public long SelectedClientId
        {
            get { return _selectedClientId; }
            set { _selectedClientId = value; }
        }

        /// <summary>
        /// Serialize data in.
        /// </summary>
        /// <param name="info">.NET serialization object.</param>
        /// <param name="context">.NET streaming context details.</param>
        private ExportProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Serialize data out.
        /// </summary>
        /// <param name="info">.NET serialization object.</param>
        /// <param name="context">.NET streaming context details.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Set the object properties to their default value.
        /// </summary>
        public override void InitializeDefaultValues()
        {
        }
    }
}
