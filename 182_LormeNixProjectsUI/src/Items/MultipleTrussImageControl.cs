/*
 * Draws several truss images together on the canvas inherited from TrussImageControl, keeping a
 * list of image decorators that is merged by Id and redrawn after every change. Drawing takes two
 * passes. The first finds one bounding box across all items' polygons. The second draws every item
 * with a single transform, so all items share the same scale and position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Geometry;

namespace LormeNix.Projects.UI.Items
{
    public class MultipleTrussImageControl : TrussImageControl
    {
        #region Fields

        private List<IImageDecorator> _itemsToDisplay = new List<IImageDecorator>();

        #endregion

        #region Constructor

        public MultipleTrussImageControl()
        {
        }

        #endregion

        #region Public Method

        public void RemoveAllItems()
        {
            _itemsToDisplay.Clear();
            DrawCanvas();
        }

        /// <summary>
        /// A null or empty input leaves the list untouched and skips the redraw, so only
        /// RemoveAllItems can empty it. The merge is by Id: with current ids {1,2} and input {2,3},
        /// item 1 is removed and 3 is added. Item 2 keeps the existing instance rather than the new
        /// one.
        /// </summary>
        public void ResetDisplayedItemList(IEnumerable<IImageDecorator> itemImages)
        {
            if (itemImages == null || !itemImages.Any())
            {
                return;
            }

            var existingItemsMissingFromNew = _itemsToDisplay.Where(i => !itemImages.Any(d => d.Id == i.Id)).ToList();
            var currentIds = _itemsToDisplay.Select(i => i.Id).ToList();

            foreach (var newItem in itemImages.Where(i => !currentIds.Contains(i.Id)))
            {
                _itemsToDisplay.Add(newItem);
            }

            foreach (var itemToRemove in existingItemsMissingFromNew)
            {
                _itemsToDisplay.Remove(itemToRemove);
            }

            DrawCanvas();
        }

        #endregion

        #region Protected Methods

        protected override void DrawCanvas()
        {
            _canvasTruss.Children.Clear();
            _canvasTruss.Visibility = Visibility.Visible;
            // Starting min at MaxValue and max at MinValue lets the first polygon point replace
            // both.
            _minPoint.X = _minPoint.Y = Double.MaxValue;
            _maxPoint.X = _maxPoint.Y = Double.MinValue;

            foreach (IImageDecorator itemToDisplay in _itemsToDisplay)
            {
                var polygons = itemToDisplay.GetPolygonMembers();
                if (polygons.Any())
                {
                    FindMinMaxPoints(ref _minPoint, ref _maxPoint, polygons);
                }
            }

            //set transformation group
            double scaleZoomDifference = 1 - _scaleDifference;

            double scaleFactor;
            TransformGroup transformGroup = GetCanvasTransformGroupAndScaleFactor(_minPoint, _maxPoint, scaleZoomDifference, out scaleFactor);
            foreach (IImageDecorator itemToDisplay in _itemsToDisplay)
            {

                var promenentPolygons = itemToDisplay.GetPolygonMembers();
                if (promenentPolygons.Any())
                {
                    // Members and plates are drawn as two separate shapes per item, members first,
                    // so plates are layered above them.
                    var membersShape = DrawAllMembers(transformGroup, scaleFactor, promenentPolygons, itemToDisplay.IsColorInFieldFramedItem);
                    _canvasTruss.Children.Add(membersShape);

                    var colorLegendShape = DrawAllPlates(transformGroup, scaleFactor, promenentPolygons);
                    _canvasTruss.Children.Add(colorLegendShape);
                }
            }
        }

        #endregion
    }
}
