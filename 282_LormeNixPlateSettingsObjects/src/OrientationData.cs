using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LormeNix.Infrastructure.Entity;
using LormeNix.EngineeringApp;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// The orientation data.
    /// </summary>
    // ReSharper disable once ArrangeTypeModifiers
    // ReSharper disable once StyleCop.SA1602 - Should not assign did not raise support ticket.
    [Serializable]
    [PersistentlySerializable]
    sealed public class OrientationData : XmlSerializableBase, LormeNix.EngineeringApp.IOrientationData
    {
        /// <summary>
        /// The orientations.
        /// </summary>
        short[] _orientations = new short[0];
        /// <summary>
        /// Gets or sets the orientations.
        /// </summary>
        /// <value>
        /// The orientations.
        /// </value>
        public short[] Orientations
        {
            get
            {
                return _orientations;
            }

            set
            {
                // Null becomes an empty array so the interface view never returns null.
                _orientations = value ?? new short[0];
            }
        }

        /// <summary>
        /// Gets the orientations.
        /// </summary>
        [XmlIgnore]
        IEnumerable<short> IOrientationData.Orientations
        {
            get
            {
                return _orientations;
            }
        }

        /// <summary>
        /// The orientations tried before plating.
        /// </summary>
        short _orientationsTriedBeforePlate;

        /// <summary>
        /// Gets or sets the orientations tried before plate.
        /// </summary>
        /// <value>
        /// The orientations tried before plate.
        /// </value>
        public short OrientationsTriedBeforePlate
        {
            get
            {
                return _orientationsTriedBeforePlate;
            }

            set
            {
                _orientationsTriedBeforePlate = value;
            }
        }

        /// <summary>
        /// The allow asymmettric plating.
        /// </summary>
        bool _allowAsymmettricPlating;

        /// <summary>
        /// Gets or sets a value indicating whether [allow asymmetric plating].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow asymmetric plating]; otherwise, <c>false</c>.
        /// </value>
        public bool AllowAsymmetricPlating
        {
            get
            {
                return _allowAsymmettricPlating;
            }

            set
            {
                _allowAsymmettricPlating = value;
            }
        }

        /// <summary>
        /// The entity type.
        /// </summary>
        Guid _entityTypeId;

        /// <summary>
        /// Gets or sets the entity type id.
        /// </summary>
        /// <value>
        /// The entity type id.
        /// </value>
        public Guid EntityTypeId
        {
            get
            {
                return _entityTypeId;
            }

            set
            {
                _entityTypeId = value;
            }
        }

        /// <summary>
        /// Called when the object is deserialized.
        /// </summary>
        /// <param name="context">The context.</param>
        [System.Runtime.Serialization.OnDeserialized]
        void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            if (_orientations == null)
            {
                // Binary deserialization skips field initializers, so a missing array is restored
                // to empty here.
                Orientations = null;
            }
        }
    }
}
