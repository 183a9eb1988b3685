namespace LormeNix.Production.Output.WUP.Utilities
{
    /// <summary>
    /// This class is to simulate the data of false panel in WUP
    /// </summary>
    public class FalsePanelData
    {
        /// <summary>
        /// All fields start unset: null name, zero row, position and width.
        /// </summary>
        private string _bundleName = null;
        private int _bundleRow = 0;
        private int _bundlePosition = 0;
        private float _width = 0;

        public string BundleName { get => _bundleName; set => _bundleName = value; }
        public int BundleRow { get => _bundleRow; set => _bundleRow = value; }
        public int BundlePosition { get => _bundlePosition; set => _bundlePosition = value; }
        public float Width { get => _width; set => _width = value; }
    }
}
