/*
 * A ribbon group with one read-only flag, CanAddToQat, fixed when it is built: the parameterless
 * constructor sets it to true, the other takes it from the caller, and nothing changes it
 * afterwards.
 */
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for ActivePreviewControlsGroup.xaml
    /// </summary>
    public partial class ActivePreviewControlsGroup : ActiproSoftware.Windows.Controls.Ribbon.Controls.Group
    {
		private bool _canAddToQat;

		public bool CanAddToQat
		{
			get
			{
				return _canAddToQat;
			}
		}

        public ActivePreviewControlsGroup()
        {
			_canAddToQat = true;
            InitializeComponent();
        }
		
		public ActivePreviewControlsGroup(bool canAddToQat)
		{
			_canAddToQat = canAddToQat;
			InitializeComponent();
		}
    }
}
