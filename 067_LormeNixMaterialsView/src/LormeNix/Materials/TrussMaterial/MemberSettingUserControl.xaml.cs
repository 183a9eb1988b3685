/*
 * Code-behind for a user control that only loads its XAML markup when constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Materials.TrussMaterial
{
    public partial class MemberSettingUserControl : UserControl
    {
        public MemberSettingUserControl()
        {
            InitializeComponent();
        }
    }
}
