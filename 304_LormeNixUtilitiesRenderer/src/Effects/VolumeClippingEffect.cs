using System;


namespace LormeNix.Utilities.Renderer.Effects
{
    /// <summary>
	/// Represents a mesh shader effect for clipping a volume.
	/// </summary>
	public class VolumeClippingEffect : MeshEffect
	{
        /// <summary>
        /// The six sides in the bounding volume only clip when their bit is set in this mask.
        /// </summary>
        private ClipPlanes  enabledPlanes;
        private BoundingBox boundingVolume;

        #region Properties
        /// <summary>
        /// Gets the mesh effect type.
        /// </summary>
        /// <value>The mesh effect type.</value>
        public override MeshEffectType EffectType
        {
            get
            {
                return MeshEffectType.Static;
            }
        }

        /// <summary>
        /// Gets or sets the enabled planes.
        /// </summary>
        /// <value>The enabled planes.</value>
        public ClipPlanes EnabledPlanes
        {
            get { return enabledPlanes; }
            set
            {
                enabledPlanes = value;
                // Setting Changed makes the new mask get picked up; assigning the field directly
                // skips that.
                Changed = true;
            }
        }

        /// <summary>
        /// Gets or sets the bounding volume.
        /// </summary>
        /// <value>The bounding volume.</value>
        public BoundingBox BoundingVolume
        {
            get { return boundingVolume; }
            set
            {
                // BoundingBox is assigned whole here, while the ClipX setters below edit one side
                // of the stored box in place.
                boundingVolume = value;
                Changed = true;
            }
        }

        /// <summary>
        /// Gets or sets the left size of the clipping volume.
        /// </summary>
        /// <value>The left size of the clipping volume.</value>
        public float ClipLeft
        {
            get { return boundingVolume.Left; }
            set
            {
                // This writes into the field itself, so the change stays in boundingVolume and is
                // flagged through Changed.
                boundingVolume.Left = value;
                Changed = true;
            }
        }

        /// <summary>
        /// Gets or sets the right size of the clipping volume.
        /// </summary>
        /// <value>The right size of the clipping volume.</value>
        public float ClipRight
        {
            get { return boundingVolume.Right; }
            set
            {
                boundingVolume.Right = value;
                Changed = true;
            }
        }

        /// <summary>
        /// Gets or sets the bottom size of the clipping volume.
        /// </summary>
        /// <value>The bottom size of the clipping volume.</value>
        public float ClipBottom
        {
            get { return boundingVolume.Bottom; }
            set
            {
                boundingVolume.Bottom = value;
                Changed = true;
            }
        }

        /// <summary>
        /// Gets or sets the top size of the clipping volume.
        /// </summary>
        /// <value>The top size of the clipping volume.</value>
        public float ClipTop
        {
            get { return boundingVolume.Top; }
            set
            {
                boundingVolume.Top = value;
                Changed = true;
            }
        }

        /// <summary>
        /// Gets or sets the clip front.
        /// </summary>
        /// <value>The clip front.</value>
        public float ClipFront
        {
            get { return boundingVolume.Front; }
            set
            {
                boundingVolume.Front = value;
                Changed = true;
            }
        }

        /// <summary>
        /// Gets or sets the clip back.
        /// </summary>
        /// <value>The clip back.</value>
        public float ClipBack
        {
            get { return boundingVolume.Back; }
            set
            {
                boundingVolume.Back = value;
                Changed = true;
            }
        }
        #endregion

        /// <summary>
        /// Internal constructor, so instances are created only inside this library under the fixed
        /// name "GlobalEffect_VolumeClipping".
        /// </summary>
        internal VolumeClippingEffect()
            : base("GlobalEffect_VolumeClipping")
        {
        }

        /// <summary>
        /// Sets the default values to effect parameters.
        /// </summary>
        public override void SetEffectDefaults()
        {
            // Defaults enable all six planes against an empty box and set the fields directly, so
            // Changed is not raised.
            enabledPlanes = ClipPlanes.All;
            boundingVolume = BoundingBox.Empty;
        }

        #region enum ClipPlanes
        /// <summary>
        /// One bit per side, so sides combine freely; for example Left | Top is 0x09.
        /// </summary>
        [Flags]
		public enum ClipPlanes
		{
			None    = 0,

			Left    = 0x01,

			Right   = 0x02,

			Bottom  = 0x04,

			Top     = 0x08,

			Front   = 0x10,

			Back    = 0x20,

			/// <summary>
			/// All is 0x3F, the six side bits together.
			/// </summary>
			All = (Left | Right | Bottom | Top | Front | Back),
		}
		#endregion // enum ClipPlanes

	}
}
