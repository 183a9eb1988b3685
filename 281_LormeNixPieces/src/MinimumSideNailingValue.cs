using System;

namespace LormeNix.Pieces
{
    /// <summary>
    /// Holder of the minimum side nailing requirements. Specific value of side nailing must be specified for specific contact length.
    /// </summary>
    [Serializable]
    public class MinimumSideNailingValue
    {
        /// <summary>
        /// Both values are readonly and fixed at construction, which is why instances can be shared
        /// between lists by reference.
        /// </summary>
        private readonly float _contactLength;
        private readonly float _minimumSideNailingCapacity;

        /// <summary>
        /// Initializes a new instance of the <see cref="MinimumSideNailingValue"/> class.
        /// </summary>
        /// <param name="contactLength">Length of the contact.</param>
        /// <param name="minimumSideNailingCapacity">The minimum side nailing capacity.</param>
        public MinimumSideNailingValue(float contactLength, float minimumSideNailingCapacity)
        {
            _contactLength = contactLength;
            _minimumSideNailingCapacity = minimumSideNailingCapacity;
        }

        /// <summary>
        /// Gets the length of the contact.
        /// </summary>
        /// <value>
        /// The length of the contact.
        /// </value>
        public float ContactLength
        {
            get
            {
                return _contactLength;
            }
        }

        /// <summary>
        /// Gets the minimum side nailing capacity.
        /// </summary>
        /// <value>
        /// The minimum side nailing capacity.
        /// </value>
        public float MinimumSideNailingCapacity
        {
            get
            {
                return _minimumSideNailingCapacity;
            }
        }
    }
}
