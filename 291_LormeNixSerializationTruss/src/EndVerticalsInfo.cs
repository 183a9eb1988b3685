namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Provides a way to group the end vertical information together
    /// </summary>
    public sealed class EndVerticalsInfo
    {
        /// <summary>
        /// Instantiate a new instance of <see cref="EndVerticalsInfo"/>
        /// </summary>
        public EndVerticalsInfo()
        {
        }

        /// <summary>
        /// Instantiate a new instance of <see cref="EndVerticalsInfo"/>
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        public EndVerticalsInfo(EndVerticalInfo left, EndVerticalInfo right)
        {
            // The left and right verticals are independent; either side may be null when no
            // system-created vertical is needed on that end.
            this.Left = left;
            this.Right = right;
        }

        /// <summary>
        /// Gets or sets the offset information for the left vertical
        /// </summary>
        public EndVerticalInfo Left { get; set; }

        /// <summary>
        /// Gets or sets the offset information for the right vertical
        /// </summary>
        public EndVerticalInfo Right { get; set; }
    }
}
