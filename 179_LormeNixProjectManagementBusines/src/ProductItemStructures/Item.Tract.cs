namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// An item of a tract's master structure.
    /// </summary>
    public partial class Item
    {
        private bool _isTractMaster;

        /// <summary>
        /// Whether the item is a tract master: it stands for the tract's copies of it and is not
        /// delivered itself (the model import, part 182, leaves it out of the structure's delivery
        /// group).
        /// </summary>
        public bool IsTractMaster
        {
            get { return _isTractMaster; }
            set { Set(ref _isTractMaster, value, "IsTractMaster"); }
        }
    }
}
