using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.PlateSettings.Objects
{
    /// <summary>
    /// The dimensions of a minimum plate size in inches.
    /// </summary>
    // ReSharper disable once ArrangeTypeModifiers
    // ReSharper disable once StyleCop.SA1602 - Should not assign did not raise support ticket.
    [Serializable]
    [PersistentlySerializable]
    public struct MinimumPlateSize
    {
        // BE: 0090
        /// <summary>
        /// The width.
        /// </summary>
        private float _width;

        /// <summary>
        /// Gets or sets the width.
        /// In inches.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public float Width
        {
            get
            {
                return _width;
            }

            set
            {
                // No check is made; zero or negative sizes are stored as given.
                _width = value;
            }
        }

        // BE: 0100
        /// <summary>
        /// The length.
        /// </summary>
        private float _length;

        /// <summary>
        /// Gets or sets the length.
        /// In inches.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public float Length
        {
            get
            {
                return _length;
            }

            set
            {
                _length = value;
            }
        }

        // BE: 0110
        /// <summary>
        /// The width no handling.
        /// </summary>
        private float _widthNoHandling;

        /// <summary>
        /// Gets or sets the width no handling.
        /// In inches.
        /// </summary>
        /// <value>
        /// The width no handling.
        /// </value>
        public float WidthNoHandling
        {
            get
            {
                return _widthNoHandling;
            }

            set
            {
                _widthNoHandling = value;
            }
        }

        // BE: 0120
        /// <summary>
        /// The length no handling.
        /// </summary>
        private float _lengthNoHandling;

        /// <summary>
        /// Gets or sets the length no handling.
        /// In inches.
        /// </summary>
        /// <value>
        /// The length no handling.
        /// </value>
        public float LengthNoHandling
        {
            get
            {
                return _lengthNoHandling;
            }

            set
            {
                _lengthNoHandling = value;
            }
        }
    }
}
