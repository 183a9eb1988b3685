using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.EngineeringApp;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.EngineeringApp.Interfaces;

namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// A list of minimums groups.
    /// </summary>
    // ReSharper disable once ArrangeTypeModifiers
    // ReSharper disable once StyleCop.SA1602 - Should not assign did not raise support ticket.
    [Serializable]
    [PersistentlySerializable]
    sealed public class MinimumGroupList<T> : XmlSerializableBase, IMinimumGroupList
    where T : struct
    {
        /// <summary>
        /// The spans.
        /// </summary>
        float[] _spans = new float[0];

        /// <summary>
        /// Gets or sets the spans.
        /// </summary>
        /// <value>
        /// The spans.
        /// </value>
        public float[] Spans
        {
            get
            {
                return _spans;
            }

            set
            {
                // Null becomes an empty array, so consumers can read Length without a null check.
                _spans = value ?? new float[0];
            }
        }

        /// <summary>
        /// The member depths.
        /// </summary>
        float[] _memberDepths = new float[0];

        /// <summary>
        /// Gets or sets the member depths.
        /// </summary>
        /// <value>
        /// The member depths.
        /// </value>
        public float[] MemberDepths
        {
            get
            {
                return _memberDepths;
            }
            set
            {
                _memberDepths = value ?? new float[0];
            }
        }

        /// <summary>
        /// The groups.
        /// </summary>
        MinimumGroup<T>[] _groups = new MinimumGroup<T>[0];

        /// <summary>
        /// Gets or sets the groups.
        /// </summary>
        /// <value>
        /// The groups.
        /// </value>
        public MinimumGroup<T>[] Groups
        {
            get
            {
                return _groups;
            }

            set
            {
                // Null becomes an empty array so the hook loops never meet a null array.
                _groups = value ?? new MinimumGroup<T>[0];
            }
        }

        /// <summary>
        /// Gets the groups.
        /// </summary>
        IEnumerable<IMinimumGroup> IMinimumGroupList.Groups
        {
            get
            {
                // Array covariance exposes the generic groups as the non-generic interface without
                // copying.
                return _groups;
            }
        }

        /// <summary>
        /// Called when [deserialized].
        /// </summary>
        /// <param name="context">The context.</param>
        [System.Runtime.Serialization.OnDeserialized]
        void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            // Make sure the groups exists.
            if (_groups == null)
            {
                // Binary streams lacking these fields leave them null since field initializers do
                // not run; each is reset to an empty array.
                Groups = null;
            }

            // Make sure the spans exists.
            if (_spans == null)
            {
                Spans = null;
            }

            // Make sure the member depths exists.
            if (_memberDepths == null)
            {
                MemberDepths = null;
            }
        }

        /// <summary>
        /// Called when [before XML serialize].
        /// </summary>
        public override void OnBeforeXmlSerialize()
        {
            base.OnBeforeXmlSerialize();
            // Only the groups take part in the XML hooks; spans and depths are plain float arrays
            // that need no conversion.
            foreach (MinimumGroup<T> ob in _groups)
            {
                ob?.OnBeforeXmlSerialize();
            }
        }

        /// <summary>
        /// Called when [after XML deserialize].
        /// </summary>
        public override void OnAfterXmlDeserialize()
        {
            foreach (MinimumGroup<T> ob in _groups)
            {
                ob?.OnAfterXmlDeserialize();
            }

            base.OnAfterXmlDeserialize();
        }

        /// <summary>
        /// Called when [done XML serialization].
        /// </summary>
        public override void OnDoneXmlSerialization()
        {
            foreach (MinimumGroup<T> ob in _groups)
            {
                ob?.OnDoneXmlSerialization();
            }

            base.OnDoneXmlSerialization();
        }
    }
}
