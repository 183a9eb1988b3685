using LormeNix.TrussBase;

namespace LormeNix.ModeledTruss
{
    /// <summary>
    /// Provides access to the settings of a truss.
    /// </summary>
    public class TrussSettingsAccessor : ITrussSettingsAccessor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TrussSettingsAccessor"/> class.
        /// </summary>
        /// <param name="truss">The truss whose settings are accessed</param>
        public TrussSettingsAccessor(ITruss truss)
        {
            // The truss is stored as given and is not checked for null.
            _truss = truss;
        }

        /// <summary>
        /// Gets the truss
        /// </summary>
        public ITruss Truss
        {
            get { return _truss; }
        }

        #region Fields
        private readonly ITruss _truss;
        #endregion
    }
}
