using System;
using System.Linq;

namespace LormeNix.Truss
{
    [Serializable]
    public class EndVerticalsInfo : ICloneable
    {
        #region Fields

        private EndVerticalInfo left;
        private EndVerticalInfo right;

        #endregion

        #region Properties

        public EndVerticalInfo Left
        {
            get { return left; }
            set { left = value; }
        }

        public EndVerticalInfo Right
        {
            get { return right; }
            set { right = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes an end verticals information object
        /// </summary>
        /// <remarks>
        /// <para>Added in version 22.2 for Truss6013</para>
        /// </remarks>
        public EndVerticalsInfo()
        {
            Initialize();
        }

        #endregion

        #region Methods

        #region Initialize
        /// <summary>
        /// Initialize the end vertical info object.
        /// </summary>
        /// <remarks>
        /// <para>Added in version 22.2 for Truss6013</para>
        /// </remarks>
        public virtual void Initialize()
        {
            this.Left = new EndVerticalInfo();
            this.Right = new EndVerticalInfo();
        }
        #endregion Initialize

        #region ICloneable Members

        /// <summary>
        /// Clones each side so the new object shares no EndVerticalInfo with this one. Throws if
        /// Left or Right is null.
        /// </summary>
        public virtual Object Clone()
        {
            EndVerticalsInfo newInfo = new EndVerticalsInfo();
            newInfo.Left = (EndVerticalInfo)this.Left.Clone();
            newInfo.Right = (EndVerticalInfo)this.Right.Clone();
            return newInfo;
        }

        #endregion

        #region Copy
        /// <summary>
        /// <para>Copies the attributes from another object</para>
        /// </summary>
        /// <param name="from">
        /// <para>Type: <see cref="EndVerticalsInfo"/></para>
        /// <para>The object to copy the attributes form.</para>
        /// </param>
        /// <remarks>
        /// <para>Added In version 22.2 for Truss6013</para>
        /// </remarks>
        public virtual void Copy(EndVerticalsInfo from)
        {
            if (from == null || this == from)
                return;

            // Copies values into the existing Left and Right objects, which are kept and not
            // replaced. Throws if either side is null.
            this.Left.Copy(from.Left);
            this.Right.Copy(from.Right);
        }
        #endregion Copy

        #endregion
    }
}
