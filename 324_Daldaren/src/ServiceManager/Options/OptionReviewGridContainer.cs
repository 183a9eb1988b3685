/*
 * Lays out option previews as a grid in plan view. FillReviewGrid copies sorted preview arrays
 * into a two-dimensional array along with the cell size, and ClearPreviews empties it; each of
 * them signals the parent with BufferChanged. GetDrawingBuffer draws a bordered cell for every
 * slot, adding the preview's cached drawing buffer and its name where a preview exists.
 * UpdateDrawingVisibilityFlags then points the embedded views at the current view's visibility
 * checker and level.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Linq;
using System.Security;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.Logging;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;

namespace Daldaren.ServiceManager.Options
{
  [Serializable]
  class OptionReviewGridContainer : EntityBase, IDraw, IOptionReviewGridContainer
  {
    /// <summary>
    /// Actual grid of previews IOptionPreview[columns,rows]
    /// </summary>
    private IOptionPreview[,] grid;

    /// <summary>
    /// Area of each cell
    /// </summary>
    private RectangleF cellBounds;

    private static readonly string _entityTypeName = "Option Review Grid";

    public bool OptionReviewGridActive => grid != null;
    
    public override string EntityName => EntityTypeName;
    public override string EntityTypeName => _entityTypeName;
    /// <summary>
    /// Registers OptionReviewLineID under the Misc family and gives the grid line a black default
    /// color; GetDrawingBuffer builds all its masks from that ID.
    /// </summary>
    public override bool RegisterLocalMaskEnums()
    {
      Types.RegisterEntityEnum(FamilyType.Misc, typeof(OptionReviewLineID));
      Types.RegisterDefaultColorStyle(FamilyType.Misc, OptionReviewLineID.OptionReviewGrid, Color.Black);
      return true;
    }

    public void FillReviewGrid(Dictionary<string,IOptionPreview[]> sortedPreviews, RectangleF cellBounds)
    {
      // Null or empty input returns early and leaves any previous grid in place.
      if(sortedPreviews == null || sortedPreviews.Any() == false) 
        return;

      this.cellBounds = cellBounds;
      // The column count comes from the longest entry; a shorter one leaves null cells.
      grid = new IOptionPreview[sortedPreviews.Count, sortedPreviews.Values.Max(v => v.Length)];

      // Keys are visited in sorted order. Example: {"B": [p1], "A": [p2, p3]} gives a 2 by 2 grid,
      // with index 0 holding p2 and p3, and index 1 holding p1 and a null.
      var i = 0;
      foreach (var rowHeader in sortedPreviews.Keys.OrderBy(r => r))
      {
        for(var j=0;j< sortedPreviews[rowHeader].Length; j++)
        {
          var preview = sortedPreviews[rowHeader][j];
          if(preview != null)
            grid[i, j] = preview;
        }
        i++;
      }

      Parent.EntityChanged(this, EntityChangeType.BufferChanged);
    }

    public void ClearPreviews()
    {
      // A null grid makes OptionReviewGridActive false and makes GetDrawingBuffer emit only the
      // empty group.
      grid = null;
      cellBounds = RectangleF.Empty;
      Parent.EntityChanged(this, EntityChangeType.BufferChanged);
    }

    public override DrawingBuffer GetDrawingBuffer( ViewType viewType, DrawingBufferArgs args )
    {
      var buffer = new DrawingBuffer();

      // Only plan view gets the grid group; any other view type returns an empty buffer. The group
      // is added even when no grid has been filled.
      if( viewType == ViewType.Plan )
      {
        var groupGrid = new GroupPrimitive(EntityName, ID,
          Primitive.VisibilityCheckType.AllOverallMasksMustBeContainedInRestrictingMask)
        {
          Mask = Types.MaskDetail(FamilyType.Misc, OptionReviewLineID.OptionReviewGrid)
        };

        if (grid != null)
        {
          // Every embedded preview is centered on this point of cellBounds before its cell
          // transform moves it.
          var rowHeaderCenter = new PointF(cellBounds.X + cellBounds.Width / 2, cellBounds.Y + cellBounds.Height / 2);

          // Assume there is a bounding rectangle
          for (var columnIndex = 0; columnIndex < grid.GetLength(0); columnIndex++)
          {
            for (var rowIndex = 0; rowIndex < grid.GetLength(1); rowIndex++)
            {
              var cellTransform = new Transform();
              // The second index shifts right by whole cells, starting one cell over; the first
              // index shifts down. Example: with cells 10 wide and 8 high, slot [1, 2] moves by
              // (30, -8).
              cellTransform.Translate(new PointF(cellBounds.Width * (rowIndex + 1), -cellBounds.Height * (columnIndex)));

              // add borders
              var gridBordersGroup = new GroupPrimitive("GridBorders", Guid.NewGuid(),
                Primitive.VisibilityCheckType.AllOverallMasksMustBeContainedInRestrictingMask);
              // The border is drawn for every slot, including empty ones.
              var borderPrimitive =
                new RectanglePoly(Types.MaskDetail(FamilyType.Misc, OptionReviewLineID.OptionReviewGrid),
                  cellBounds) { ColorLineStyle = new ColorLineStyleInfo(Color.Gray, Color.Black), DrawBorder = true, Fill = false };
              gridBordersGroup.Primitives.Add(borderPrimitive);

              var preview = grid[columnIndex, rowIndex];
              if (preview != null)
              {
                var masterImage =
                  new EmbeddedView(Types.MaskDetail(FamilyType.Misc, OptionReviewLineID.OptionReviewGrid),
                    cellBounds, preview.CachedDrawingBuffer, 1, rowHeaderCenter.X, rowHeaderCenter.Y)
                  {
                    EnableBuffering = false,
                    AdjustPenSizeForDrawing = false,
                    NonCurrentLevelAppearance = NonCurrentLevelAppearance.Dimmed
                  };
                masterImage.GeometricTransform(cellTransform);

                // The preview goes into the outer group, while the border and name stay in the
                // per-cell group, which gets the same transform below.
                groupGrid.Primitives.Add(masterImage);

                // text name
                var name = new TextString(Types.MaskDetail(FamilyType.Misc, OptionReviewLineID.OptionReviewGrid),
                  2,
                  new PointF(cellBounds.X + cellBounds.Width / 2, cellBounds.Y + cellBounds.Height),
                  preview.Name,
                  0, FontStyle.Regular, TextJustificationStyles.LowerCenter, true);

                gridBordersGroup.Primitives.Add(name);
              }

              gridBordersGroup.GeometricTransform(cellTransform);
              groupGrid.Primitives.Add(gridBordersGroup);
            }
          }
        }

        buffer.Add(groupGrid);
      }

      return buffer;
    }

    public void UpdateDrawingVisibilityFlags(IEntityChangeToken token, IJobPortalEx jobPortal)
    {
      // Each EmbeddedView in the token's buffer gets the current view's visibility checker and the
      // job's current level name. CurrentView is cast directly, so it must be an IViewRouterEx.
      foreach (var embeddedView in token.PrimitiveBuffer.Primitives.OfType<EmbeddedView>())
      {
        embeddedView.SetVisibilityChecker( ( (IViewRouterEx)jobPortal.CurrentView ).ViewVisibilityChecker, true );
        embeddedView.CurrentLevel = jobPortal.Job.CurrentLevel.Name;
      }
    }

    #region Construction & Destruction

    public OptionReviewGridContainer()
    {
    }

    #endregion

  }
}
