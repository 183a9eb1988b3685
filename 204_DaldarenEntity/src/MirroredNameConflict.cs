/*
 * Dialog for two components and their mirrored names; callers use its public text boxes and
 * category labels, while OK and Cancel set the dialog result.
 */
using System.Windows.Forms;
using Daldaren.LocalizedStrings;

namespace Daldaren.Entity
{
  public partial class MirroredNameConflict : Form
  {
    public MirroredNameConflict()
    {
      // Creates the labels, so it must run before their text is set below.
      InitializeComponent();
      labelComponentName1.Text = Strings.Text(Strings.ID.ID_WW_Mirror_MslConflict_Component1);
      labelComponentName2.Text = Strings.Text(Strings.ID.ID_WW_Mirror_MslConflict_Component1);
      labelMirroredName1.Text = Strings.Text(Strings.ID.ID_WW_Mirror_MslConflict_MirroredName1);
      labelMirroredName2.Text = Strings.Text(Strings.ID.ID_WW_Mirror_MslConflict_MirroredName1);
      labelMessage.Text = Strings.Text(Strings.ID.ID_WW_Mirror_MslConflict_Message);
    }
  }
}
