namespace LormeNix.Admin.UI.Shared
{
    /// <summary>
    /// The business overview's name, facility mode and logo (its data context is the owner's
    /// OverviewUCViewModel).
    /// </summary>
    public partial class OverviewUC
    {
        public OverviewUC()
        {
            InitializeComponent();
        }
    }
}
