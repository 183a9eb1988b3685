using System;
using System.Linq;

namespace LormeNix.Truss
{
    [Serializable]
    public class EndVerticalInfo : ICloneable
    {
        #region Fields

        private Single offset;
        private OffsetReference reference;

        #endregion

        #region Properties

        public Single Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        public OffsetReference Reference
        {
            get { return reference; }
            set { reference = value; }
        }

        #endregion

        #region Constructors

        public EndVerticalInfo()
        {
            Initialize();
        }

        #endregion

        #region Methods

        #region ICloneable Members

        public virtual Object Clone()
        {
            // Offset and Reference are both value types, so a memberwise clone is a full copy.
            return this.MemberwiseClone();
        }

        #endregion

        #region Copy
        /// <summary>
        /// Makes a copy of an end vertical info object
        /// </summary>
        /// <param name="from">
        /// <para>Type: <see cref="EndVerticalInfo"/></para>
        /// <para>The object to copy.</para>
        /// </param>
        /// <remarks>
        /// <para>Added in version 22.2 for Truss6013</para>
        /// </remarks>
        public virtual void Copy(EndVerticalInfo from)
        {
            if (from == null || this == from)
                return;

            this.Offset = from.Offset;
            this.Reference = from.Reference;
        }
        #endregion Copy

        #region Initialize
        /// <summary>
        /// Initializes an end vertical info object.
        /// </summary>
        /// <remarks>
        /// <para>Added in version 22.2 for Truss6013</para>
        /// </remarks>
        public virtual void Initialize()
        {
            this.offset = 0f;
            // The defaults are an offset of 0 from the start of the bevel.
            this.Reference = OffsetReference.BevelStart;
        }
        #endregion Initialize

        #endregion

        #region EndVerticalInfo.ReferenceLocation Enum
        /// <summary>
        /// <para>Enum: OffsetReference</para>
        /// <para>These are the ways that an end vertical offset can be made from.</para>
        /// </summary>
        /// <remarks>
        /// <para>Added in version 22.2 for Truss6013</para>
        /// </remarks>
        [Serializable]
        public enum OffsetReference
        {
            /// <summary>
            /// <para>The Offset Reference is the from begin of the bevel (if possibly)</para>
            /// </summary>
            BevelStart,
            /// <summary>
            /// <para>The Offset Reference is from the end of the bevel</para>
            /// </summary>
            BevelEnd,
        }
        #endregion EndVerticalInfo.ReferenceLocation Enum
    }
}
