namespace LormeNix.TrussHelper
{
    /// <summary>
    /// Helper structure to pass reference drag loads information
    /// between the VSB's and this lib in a manner similar to JointDetailsItemAttribute.
    /// </summary>
    public struct DragLoadData
    {
        /// <summary>
        /// Drag load intensity
        /// </summary>
        private readonly float _dragLoadMagnitude;

        /// <summary>
        /// Drag load type, can be uniform or total load
        /// </summary>
        private readonly DragLoadType _loadType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dragLoadMagnitude">Magnitude of a drag load</param>
        /// <param name="loadType">Drag load type</param>
        public DragLoadData(float dragLoadMagnitude, DragLoadType loadType)
        {
            // The struct is readonly after construction, so a change of magnitude or type needs a
            // new value.
            _dragLoadMagnitude = dragLoadMagnitude;
            _loadType = loadType;
        }

        /// <summary>
        /// Returns a drag load magnitude
        /// </summary>
        public float DragLoadMagnitude => _dragLoadMagnitude;

        /// <summary>
        /// Returns a drag load type
        /// </summary>
        public DragLoadType LoadType => _loadType;

        #region Equals members override operators

        /// <summary>
        /// Compares this drag load with another one
        /// </summary>
        /// <param name="_otherData"></param>
        /// <returns></returns>
        public bool Equals(DragLoadData _otherData)
        {
            // try to avoid boxing
            if (LoadType != _otherData.LoadType)
            {
                // Load types are compared first, so loads of different types are never equal even
                // with equal magnitudes.
                return false;
            }
            
            // Exact float equality is used, so magnitudes that differ only by rounding count as
            // different loads.
            return DragLoadMagnitude == _otherData.DragLoadMagnitude;
        }

        #endregion
    }
}
