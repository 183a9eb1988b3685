/*
 * A two-pane splitter puts the shopping-cart grid on the left and the material-details grid on the
 * right, and lets the details pane collapse to a thin strip showing only its header. The private
 * collapsed flag drives all of this. Its setter moves the splitter and freezes it, or restores it.
 * The header button's click, restored layout settings and the constructor argument all change the
 * state only through that setter. The splitter position from before the collapse is cached, so
 * expanding returns to it and saving a collapsed layout stores it instead of the strip position.
 */
using System;
using System.Windows.Forms;

using Daldaren.ServiceInterfaces.BillOfMaterials;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.UI
{
  public class BomTabSplitContainer:
    SplitContainer
  {
    /// <summary>
    /// Last splitter position seen while expanded. Expanding restores it and a collapsed save
    /// writes it out.
    /// </summary>
    private int               _cachedDefaultSplitterDistance;
    private bool              _layoutRestored;
    private BomShoppingCartGridControl _shoppingCartGridControl;
    private BomDetailsGridControl _detailsGridControl;
    private bool _materialDetailsCollapsed;
    /// <summary>
    /// Acts only when the value actually changes, so setting the same state twice never re-caches
    /// the collapsed position as the expanded one.
    /// </summary>
    private bool MaterialDetailsCollapsed
    {
      get
      {
        return _materialDetailsCollapsed;
      }
      set
      {
        if(_materialDetailsCollapsed != value)
        {
          _materialDetailsCollapsed = value;
          if (_materialDetailsCollapsed)
          {
            CollapseMaterialDetailPanel();
          }
          else
          {
            ExpandMaterialDetailPanel();
          }
        }
      }
    }

    public BomShoppingCartGridControl ShoppingCartGridControl
    {
      get { return _shoppingCartGridControl; }
    }

    public BomDetailsGridControl DetailsGridControl
    {
      get { return _detailsGridControl; }
    }

    /// <summary>
    /// The backing field starts false, so the default argument of true collapses the pane during
    /// construction. That caches 519 as the expanded position and pins the splitter to the right
    /// edge. Passing false leaves the value unchanged and runs no expand logic.
    /// </summary>
    public BomTabSplitContainer(BomShoppingCartGridControl shoppingCartGridControl, BomDetailsGridControl detailsGridControl, bool materialDetailsCollapsed = true)
    {
      _shoppingCartGridControl = shoppingCartGridControl;
      _detailsGridControl = detailsGridControl;

      this.BeginInit();
      this.SuspendLayout();

      this.Dock = DockStyle.Fill;
      this.Location = new System.Drawing.Point(0, 0);
      this.Name = "bomSplitContainer";
      this.Size = new System.Drawing.Size(835, 297);
      this.SplitterDistance = 519;
      this.TabIndex = 0;
      
      this.Panel1.Controls.Add(_shoppingCartGridControl);
      _shoppingCartGridControl.Dock = DockStyle.Fill;
      
      this.Panel2.Controls.Add(_detailsGridControl);
      _detailsGridControl.Dock = DockStyle.Fill;

      // Runs after both grids are docked, because collapsing calls into the details grid and
      // measures the display rectangle.
      MaterialDetailsCollapsed = materialDetailsCollapsed;

      _detailsGridControl.GridViewHeader.Button.Click += ExpandCollapseButton_Click;
      this.Resize += new EventHandler(BomTabSplitContainer_Resize);

      this.ResumeLayout(false);
    }

    /// <summary>
    /// If the display rectangle ended at 835 and the header thickness were 24, the splitter would
    /// be held at 811, so the collapsed strip keeps the same width as the window grows or shrinks.
    /// </summary>
    private void BomTabSplitContainer_Resize(object sender, EventArgs e)
    {
      // enforce splitter distance to be the rightmost position if the details panel is collapsed
      if (_materialDetailsCollapsed)
      {
        SplitterDistance = this.DisplayRectangle.Right - _detailsGridControl.GridViewHeader.DefaultThickness;
      }
    }

    private void ExpandCollapseButton_Click(object sender, EventArgs e)
    {
      MaterialDetailsCollapsed = !MaterialDetailsCollapsed;
    }

    /// <summary>
    /// Both grids load from the same presenter and settings before the splitter layout is restored,
    /// so the details grid already holds its content when it may be collapsed.
    /// </summary>
    internal void LoadPresenter(BomViewPresenter viewPresenter, BOMTabGroups tabGroup, BOMTabGridLayoutSettings gridLayoutSettings)
    {
      _detailsGridControl.LoadPresenter(viewPresenter, tabGroup, gridLayoutSettings);
      _shoppingCartGridControl.LoadPresenter(viewPresenter, tabGroup, gridLayoutSettings);
      RestoreLayout(gridLayoutSettings);

    }

    /// <summary>
    /// Runs only once per container, and only for non-null settings. Later presenter loads keep the
    /// current splitter state. The collapsed state is applied first because it decides where a
    /// saved distance goes. While collapsed, the distance only goes into the cache, to take effect
    /// on the next expand. While expanded, it moves the splitter at once.
    /// </summary>
    private void RestoreLayout(BOMTabGridLayoutSettings layoutSettings)
    {
      if (!_layoutRestored && layoutSettings != null)
      {
        // Material details panel layout settings
        if (layoutSettings.MaterialDetailsCollapsed.HasValue)
        {
          if (MaterialDetailsCollapsed != layoutSettings.MaterialDetailsCollapsed.Value)
          {
            MaterialDetailsCollapsed = layoutSettings.MaterialDetailsCollapsed.Value;
          }
        }

        if (layoutSettings.SplitterDistance.HasValue)
        {
          if (MaterialDetailsCollapsed)
          {
            _cachedDefaultSplitterDistance = layoutSettings.SplitterDistance.Value;
          }
          else
          {
            SplitterDistance = layoutSettings.SplitterDistance.Value;
          }
        }
        _layoutRestored = true;
      }
    }

    /// <summary>
    /// The settings object is written to directly, so it must not be null.
    /// </summary>
    internal void SaveLayout(BOMTabGridLayoutSettings layoutSettings)
    {
      _detailsGridControl.SaveLayout(layoutSettings);
      _shoppingCartGridControl.SaveLayout(layoutSettings);

      // Material details panel layout settings
      layoutSettings.MaterialDetailsCollapsed = _materialDetailsCollapsed;
      // Saves the current splitter distance when expanded; when collapsed, saves the cached distance,
      // which is the last expanded position taken at collapse time.
      layoutSettings.SplitterDistance = _materialDetailsCollapsed ? _cachedDefaultSplitterDistance : SplitterDistance;
    }



    #region Collapse/Expand Control

    /// <summary>
    /// The cache has to be filled before the splitter moves, or expanding would return to the
    /// collapsed position. Fixing the splitter stops the user from dragging the strip open without
    /// using the header button.
    /// </summary>
    private void CollapseMaterialDetailPanel()
    {
      //perform any preliminary actions to hide content
      _detailsGridControl.CollapseControl();
      //set up additional controls
      _cachedDefaultSplitterDistance = SplitterDistance;
      SplitterDistance = this.DisplayRectangle.Right - _detailsGridControl.GridViewHeader.DefaultThickness;
      IsSplitterFixed = true;
    }

    /// <summary>
    /// Expanding before any collapse has cached a value would set the splitter to zero.
    /// </summary>
    private void ExpandMaterialDetailPanel()
    {
      //perform any preliminary actions to restore content
      _detailsGridControl.ExpandControl();
      //set up additional controls
      SplitterDistance = _cachedDefaultSplitterDistance;
      IsSplitterFixed = false;
    }

    #endregion
  }
}
