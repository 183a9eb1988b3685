using System.Windows.Controls;

namespace LormeNix.Admin.UI.Shared
{
    /// <summary>
    /// The tree of audit configurations that the audit property dialog shows (its owner's
    /// ConfigurationNodes).
    /// </summary>
    public partial class AuditConfigurationTree : UserControl
    {
        public AuditConfigurationTree()
        {
            InitializeComponent();
        }
    }
}
