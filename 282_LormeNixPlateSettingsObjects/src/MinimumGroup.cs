using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.EngineeringApp;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.EngineeringApp.Interfaces;

namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// A minimums groups.
    /// </summary>
    // ReSharper disable once ArrangeTypeModifiers
    // ReSharper disable once StyleCop.SA1602 - Should not assign did not raise support ticket.
    [Serializable]
    [PersistentlySerializable]
    sealed public class MinimumGroup<T> : XmlSerializableBase, IMinimumGroup
    where T : struct
    {
        /// <summary>
        /// The group id.
        /// </summary>
        int _groupId;

        /// <summary>
        /// Gets or sets the group id.
        /// </summary>
        /// <value>
        /// The group id.
        /// </value>
        public int GroupId
        {
            get
            {
                return _groupId;
            }

            set
            {
                _groupId = value;
            }
        }

        /// <summary>
        /// The description.
        /// </summary>
        string _description;

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get
            {
                return _description;
            }

            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// The data.
        /// </summary>
        Minimums<T>[] _minimums = new Minimums<T>[0];
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>
        /// The data.
        /// </value>
        public Minimums<T>[] Minimums
        {
            get
            {
                return _minimums;
            }

            set
            {
                // Null becomes an empty array so the hook loops and the interface view stay
                // non-null.
                _minimums = value ?? new Minimums<T>[0];
            }
        }

        /// <summary>
        /// Gets the minimums.
        /// </summary>
        IEnumerable<IMinimums> IMinimumGroup.Minimums
        {
            get
            {
                return _minimums;
            }
        }

        /// <summary>
        /// Binary deserialization skips field initializers, so a missing field is restored to an
        /// empty array here.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            // Make sure members are initialized.
            if (_minimums == null)
                Minimums = null;
        }

        /// <summary>
        /// called before serializing this object
        /// </summary>
        public override void OnBeforeXmlSerialize()
        {
            base.OnBeforeXmlSerialize();

            // Forwards each XML hook to every entry, skipping nulls.
            foreach (Minimums<T> ob in _minimums)
            {
                ob?.OnBeforeXmlSerialize();
            }
        }

        /// <summary>
        /// after deserializing this object
        /// </summary>
        public override void OnAfterXmlDeserialize()
        {
            foreach (Minimums<T> ob in _minimums)
            {
                ob?.OnAfterXmlDeserialize();
            }

            base.OnAfterXmlDeserialize();
        }

        /// <summary>
        /// Passes the end-of-serialization hook to each entry before the base hook.
        /// </summary>
        public override void OnDoneXmlSerialization()
        {
            foreach (Minimums<T> ob in _minimums)
            {
                ob?.OnDoneXmlSerialization();
            }

            base.OnDoneXmlSerialization();
        }
    }
}
