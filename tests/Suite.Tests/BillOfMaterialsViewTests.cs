using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Daldaren.Shared.DisplayProperties;
using Daldaren.UI;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// UI.exe's bill of materials view: a tab's layout, as its split container saves it.
    /// </summary>
    public class BillOfMaterialsViewTests
    {
        [Fact]
        public void ATabsLayoutKeepsTheSplitterWhereTheUserDraggedIt()
        {
            // A tab's split container as the bill of materials control makes it: the details
            // collapsed, then placed and its initialization ended.
            using (var bom = new BomControl(null))
            using (var form = new Form { ClientSize = new Size(835, 330) })
            {
                var split = new BomTabSplitContainer(new BomShoppingCartGridControl(bom), new BomDetailsGridControl(bom), true);
                form.Controls.Add(split);
                ((ISupportInitialize)split).EndInit();
                form.Show();

                // The user opens the details with the header's button (which takes no focus, so it
                // is clicked as a press raises it) and drags the splitter.
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(split.DetailsGridControl.GridViewHeader.Button, new object[] { EventArgs.Empty });
                split.SplitterDistance = 300;

                var settings = new BOMTabGridLayoutSettings();
                split.SaveLayout(settings);
                Assert.False(settings.MaterialDetailsCollapsed);
                Assert.Equal(300, settings.SplitterDistance);
            }
        }
    }
}
