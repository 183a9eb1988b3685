using System.Windows.Forms;
using LormeNix.Libraries.BusinessLogic;
using LormeNix.Libraries.Utilities;
using LormeNix.Foundation.UI;

namespace LormeNix.Libraries.UI
{
	public partial class LibrariesForm : Form
	{
    #region Constructors
    public LibrariesForm()
		{
			InitializeComponent();

			if (!DesignMode)
			{
        this.Text = Resource.ApplicationTitle;
				this.FormClosing += LibrariesForm_FormClosing;
			}
		}
    #endregion Constructors

		private void LibrariesForm_FormClosing(object sender, FormClosingEventArgs e)
		{
      trussLibraryControl.TrussLibraryControl_Closing(sender, e);
    }
  }
}
