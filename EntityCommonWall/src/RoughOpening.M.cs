namespace Daldaren.Entity
{
    public partial class RoughOpening
    {
        /// <summary>
        /// An opening with default settings at the start of its wall's reference line (an opening
        /// assembly makes one so before it is given its settings and place).
        /// </summary>
        public RoughOpening()
            : this(null, 0f)
        {
        }
    }
}
