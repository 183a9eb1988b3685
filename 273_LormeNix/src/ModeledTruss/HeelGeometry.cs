using System;

namespace LormeNix.ModeledTruss
{
    /// <summary>
    /// This is passed around to allow for the determination of the bottom chords heel geometry
    /// </summary>
    public class HeelGeometry
    {
        #region Enumerations...

        /// <summary>
        /// A flag to identify which of the two passed heights should be considered invalid
        /// </summary>
        [Flags]
        public enum HeelGeometryFlags
        {
            /// <summary>
            /// No flags set
            /// </summary>
            None = 0,
            /// <summary>
            /// Invalid the outer height of this instance
            /// </summary>
            OuterInvalid = 1
        }
        #endregion // Enumerations...

        #region Fields...

        /// <summary>
        /// The constructor is private, so instances come only from NewInstance or NullInstance.
        /// </summary>
        private float outerHeelHeight;
        private float innerHeelHeight;
        private float heelWidth;
        private HeelGeometryFlags heelGeometryFlags;

        #endregion // Fields...

        #region Public Methods...

        /// <summary>
        /// This is the simple factory
        /// </summary>
        /// <param name="outerHeelHeight">The height of the outer heel vertex above the bearing.</param>
        /// <param name="innerHeelHeight">The height of the inner heel vertex above the bearing.</param>
        /// <param name="heelWidth">The overall width of the heel.</param>
        /// <param name="flags">Flag value.</param>
        /// <returns>A new instance of this class, initialized with the passed arguments.</returns>
        public static HeelGeometry NewInstance(float outerHeelHeight, float innerHeelHeight, float heelWidth, HeelGeometryFlags flags = HeelGeometryFlags.OuterInvalid)
        {
            // The default flag marks the outer height as invalid, so such instances read -999 from
            // OuterHeelHeight and fail IsValidInstance unless None is passed explicitly.
            return new HeelGeometry(outerHeelHeight, innerHeelHeight, heelWidth, flags);
        }

        /// <summary>
        /// Returns a new instance of this class, initialized with default data...			
        /// </summary>
        /// <returns>A new instance with default alues.</returns>
        public static HeelGeometry NullInstance()
        {
            // Every value is -1 with no flags set, so IsValidInstance is false because the width
            // is not greater than zero.
            return new HeelGeometry(-1.0f, -1.0f, -1.0f, HeelGeometryFlags.None);
        }
        #endregion // Public Methods...

        #region Private Methods...

        /// <summary>
        /// Private constructor
        /// </summary>
        /// <param name="outerHeelHeight">The height of the outer heel vertex above the bearing.</param>
        /// <param name="innerHeelHeight">The height of the inner heel vertex above the bearing.</param>
        /// <param name="heelWidth">The overall width of the heel.</param>
        /// <param name="flags">Flags on the state of the outerHeelHeight field.</param>
        private HeelGeometry(float outerHeelHeight, float innerHeelHeight, float heelWidth, HeelGeometryFlags flags)
        {
            this.outerHeelHeight = outerHeelHeight;
            this.innerHeelHeight = innerHeelHeight;
            this.heelWidth = heelWidth;
            heelGeometryFlags = flags;
        }
        #endregion // Private Methods...

        #region Properties...

        /// <summary>
        /// Gets the OuterHeelHeight. This could invalidate in lieu of the heel being a single point and a non-z heel width.
        /// </summary>
        public float OuterHeelHeight
        {
            get
            {
                // When the OuterInvalid bit is set, -999 is returned in place of the stored
                // height. Callers must test for that value rather than treat it as a height.
                if ((heelGeometryFlags & HeelGeometryFlags.OuterInvalid) != HeelGeometryFlags.OuterInvalid)
                {
                    return outerHeelHeight;
                }
                return -999.0f;
            }
        }

        /// <summary>
        /// Gets the InnerHeelHeight.
        /// </summary>
        public float InnerHeelHeight
        {
            get { return innerHeelHeight; }
        }

        /// <summary>
        /// Gets the HeelWidth
        /// </summary>
        public float HeelWidth
        {
            get { return heelWidth; }
        }

        /// <summary>
        /// Gets a value whether or not the instance is considered within range for an instance of the class.
        /// </summary>
        public bool IsValidInstance
        {
            get
            {
                float zero = 0.0f;
                // The flags must equal None exactly. Any set bit fails validation even if the
                // heights are in range, and a zero width also fails while zero heights pass.
                return heelWidth > zero && outerHeelHeight >= zero && innerHeelHeight >= zero && this.heelGeometryFlags == HeelGeometryFlags.None;
            }
        }

        #endregion // Properties...
    }
}
