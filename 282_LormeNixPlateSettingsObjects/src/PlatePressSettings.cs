using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.EngineeringApp;
using LormeNix.Foundation.Utilities.Serialization;
using System.Linq;

namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// The plate press settings for various entity types.  This includes an identifier indicating
    /// how we can use the setting as well as whether or not the settings have been updated from
    /// schemed data.
    /// </summary>
    // ReSharper disable once ArrangeTypeModifiers
    // ReSharper disable once StyleCop.SA1602 - Should not assign did not raise support ticket.
    [Serializable]
    [PersistentlySerializable]
    sealed public class PlatePressSettings : XmlSerializableBase, LormeNix.EngineeringApp.IPlatePressSettings
    {
        /// <summary>
        /// The is updated from schemed data.
        /// </summary>
        bool _isUpdatedFromSchemedData;
        /// <summary>
        /// Gets or sets a value indicating whether [is updated from schemed data].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is updated from schemed data]; otherwise, <c>false</c>.
        /// </value>
        public bool IsUpdatedFromSchemedData
        {
            get
            {
                return _isUpdatedFromSchemedData;
            }
            set
            {
                _isUpdatedFromSchemedData = value;
            }
        }

        /// <summary>
        /// The plate press settings type.
        /// </summary>
        short _platePressSettingsType;
        /// <summary>
        /// Gets or sets the type of the plate press settings.
        /// </summary>
        /// <value>
        /// The type of the plate press settings.
        /// </value>
        public short PlatePressSettingsType
        {
            get
            {
                return _platePressSettingsType;
            }
            set
            {
                _platePressSettingsType = value;
            }
        }


        /// <summary>
        /// The plate press collection.
        /// </summary>
        PlatePressEntityTypeData[] _platePressEntityTypeCollection = new PlatePressEntityTypeData[0];
        /// <summary>
        /// Gets or sets the plate press collection.
        /// </summary>
        /// <value>
        /// The plate press collection.
        /// </value>
        public PlatePressEntityTypeData[] PlatePressEntityTypeCollection
        {
            get
            {
                return _platePressEntityTypeCollection;
            }

            set
            {
                // Null becomes an empty array so the hook loops can enumerate it directly.
                _platePressEntityTypeCollection = value ?? new PlatePressEntityTypeData[0];
            }
        }

        /// <summary>
        /// Gets the plate press collection.
        /// </summary>
        [XmlIgnore]
        IEnumerable<IPlatePressEntityTypeData> IPlatePressSettings.PlatePressEntityTypeCollection
        {
            get
            {
                return _platePressEntityTypeCollection;
            }
        }

        /// <summary>
        /// Called when [deserialized].
        /// </summary>
        /// <param name="context">The context.</param>
        [System.Runtime.Serialization.OnDeserialized]
        void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            // Make sure members are initialized.
            if (_platePressEntityTypeCollection == null)
            {
                // Binary deserialization skips field initializers; a missing collection is
                // restored to an empty array.
                PlatePressEntityTypeCollection = null;
            }
        }

        /// <summary>
        /// Called when [before XML serialize].
        /// </summary>
        public override void OnBeforeXmlSerialize()
        {
            base.OnBeforeXmlSerialize();

            // Null entries in the array are skipped in all three hooks rather than failing the XML
            // pass.
            foreach (PlatePressEntityTypeData data in _platePressEntityTypeCollection)
            {
                if(data!=null)
                data.OnBeforeXmlSerialize();
            }
        }

        /// <summary>
        /// Called when [after XML deserialize].
        /// </summary>
        public override void OnAfterXmlDeserialize()
        {
            foreach (PlatePressEntityTypeData data in _platePressEntityTypeCollection)
            {
                // Entries are restored before the base hook runs.
                data?.OnAfterXmlDeserialize();
            }

            base.OnAfterXmlDeserialize();
        }

        /// <summary>
        /// Called when [done XML serialization].
        /// </summary>
        public override void OnDoneXmlSerialization()
        {
            foreach (PlatePressEntityTypeData data in _platePressEntityTypeCollection)
            {
                data?.OnDoneXmlSerialization();
            }

            base.OnDoneXmlSerialization();
        }
    }
}
