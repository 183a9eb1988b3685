/*
 * Draws a zoomed view of the selected truss piece, with an interactive zoom bar below it.
 * DrawCanvas redraws the canvas from the inherited selection, and every resize, slider move or
 * zoom button press leads back to it. A plate is shown with the chords, gussets and other plates
 * around it, in truss coordinates. Any other piece is shown alone, rotated so its longest edge
 * lies level, except posi styles and gussets. The slider value is shared state: a percentage that
 * becomes the zoom fraction passed to the transform helper.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using DevExpress.Data.Utils;
using LormeNix.Geometry;
using LormeNix.ManagementApp.Interfaces.Overhang;
using LormeNix.Pieces;
using LormeNix.Projects.UI.Models.Overhangs;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.TrussInfo;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Items
{
    /// <summary>
    /// Truss image control that swaps the inherited drawing for a close-up of the single selected
    /// piece.
    /// </summary>
    public class InteractiveTrussImageControl : TrussImageControl
    {
        private readonly SolidColorBrush _zoomImageSelectedMemberFillBrush;
        private readonly SolidColorBrush _zoomImageMemberFillBrush;
        private readonly SolidColorBrush _zoomImagePlateFillBrush;
        /// <summary>
        /// Zoom percentage from 1 to 100, kept in step with the slider; DrawCanvas divides it by
        /// 100, so the default 50 becomes a fraction of 0.5.
        /// </summary>
        private double _pieceZoomScale = 50;
        private readonly DockPanel _dockMemberZoom;

        /// <summary>
        /// Initializes a new instance of the <see cref="InteractiveTrussImageControl" /> class.
        /// </summary>
        public InteractiveTrussImageControl()
        {
            _zoomImageMemberFillBrush = new SolidColorBrush(Color.FromRgb(160, 131, 85));
            _zoomImagePlateFillBrush = new SolidColorBrush(Color.FromRgb(213, 213, 213));
            _zoomImageSelectedMemberFillBrush = new SolidColorBrush(_lormenixBlue);

            // Child order is relied on: DrawCanvas casts Children[1] to TranslateTransform to
            // place the zoom bar, so the translate must stay second.
            var memberScaleAndMoveTransforms = new TransformGroup();
            memberScaleAndMoveTransforms.Children.Add(new ScaleTransform(1, 1));
            memberScaleAndMoveTransforms.Children.Add(new TranslateTransform());

            var slider = new Slider
            {
                Orientation = Orientation.Horizontal,
                Margin = new Thickness(0, 3, 0, 0),
                Width = 100,
                Minimum = 1,
                Maximum = 100,
                Value = _pieceZoomScale,
                SmallChange = 5,
                LargeChange = 10
            };
            // Each slider change stores the new percentage and redraws.
            slider.ValueChanged += SliderValueChanged;

            var label = new Label
            {
                Content = Resource.TrussImage_MemberPlateZoom_ZoomLabel,
                Margin = new Thickness(0, 3, 3, 0)
            };
            // Both repeat buttons carry the slider in Tag so their handlers can step it; holding
            // one repeats the click.
            var buttonMinus = new RepeatButton
            {
                Content = Resource.TrussImage_MemberPlateZoom_ZoomOutButtonLabel,
                Padding = new Thickness(2),
                Margin = new Thickness(0, 3, 0, 0),
                Tag = slider
            };
            buttonMinus.Click += ZoomButtonMinus_Click;
            var buttonPlus = new RepeatButton
            {
                Content = Resource.TrussImage_MemberPlateZoom_ZoomInButtonLabel,
                Margin = new Thickness(0, 3, 0, 0),
                Tag = slider
            };
            buttonPlus.Click += ZoomButtonPlus_Click;

            _dockMemberZoom = new DockPanel();
            _dockMemberZoom.Children.Clear();
            _dockMemberZoom.Children.Add(label);
            _dockMemberZoom.Children.Add(buttonMinus);
            _dockMemberZoom.Children.Add(slider);
            _dockMemberZoom.Children.Add(buttonPlus);
            // Hidden until DrawCanvas has a piece to show.
            _dockMemberZoom.Visibility = Visibility.Hidden;
            _dockMemberZoom.RenderTransform = memberScaleAndMoveTransforms;

            Children.Add(_dockMemberZoom);
        }

        protected override void DrawCanvas()
        {
            if (SelectedMember != null && SelectedMember.ComponentPieceType != ComponentPieceType.TrussDesign)
            {
                // Moves the zoom bar to the bottom-right, just under the canvas: X is canvas width
                // minus the bar's width, Y is canvas height.
                var memberScaleAndMoveTransforms = (TransformGroup)_dockMemberZoom.RenderTransform;
                ((TranslateTransform)memberScaleAndMoveTransforms.Children[1]).X = _canvasTruss.Width - _dockMemberZoom.ActualWidth;
                ((TranslateTransform)memberScaleAndMoveTransforms.Children[1]).Y = _canvasTruss.Height;

                _canvasTruss.Children.Clear();
                _canvasTruss.Visibility = Visibility.Visible;
                _dockMemberZoom.Visibility = Visibility.Visible;

                // The bounds start at the opposite extremes so the first point replaces both.
                var minPointOfAllMembers = new Point(double.MaxValue, double.MaxValue);
                var maxPoinOfAllMembers = new Point(double.MinValue, double.MinValue);

                // For a plate, only the plate sets the bounds, so the view centres on it. The
                // surrounding members are still drawn in their own coordinates, so they show
                // around it.
                if (SelectedMember.ComponentPieceType == ComponentPieceType.Plate)
                {
                    FindMinMaxPoints(ref minPointOfAllMembers, ref maxPoinOfAllMembers, new[] { SelectedMember });

                    var plateScaleAndMoveTransforms = GetCanvasTransformGroupAndScaleFactor(minPointOfAllMembers, maxPoinOfAllMembers, _pieceZoomScale / 100, out var scaleFactor);

                    var polygonMembers = ItemImage.GetPolygonMembers();
                    if (polygonMembers.Any())
                    {
                        // Keeps polygons that are not component members, or that are chords or
                        // gussets; empty polygons are skipped.
                        foreach (var polygonMember in polygonMembers.Where(polygonMember => (!(polygonMember is IComponentMember member) || member.ComponentPieceType == ComponentPieceType.Chord || member.ComponentPieceType == ComponentPieceType.Gusset) && polygonMember.Polygon.Any()))
                        {
                            var pointCollection = new PointCollection(polygonMember.Polygon.Select(x => new Point(x.X, x.Y)));
                            _canvasTruss.Children.Add(CreatePolygon(pointCollection, _zoomImageMemberFillBrush, plateScaleAndMoveTransforms));

                            // Create turbo web overlay if needed
                            var polygonMemberCount = polygonMember as IComponentMember;
                            if (polygonMemberCount != null && (polygonMemberCount.TurboLeftFlag + polygonMemberCount.TurboRightFlag > 0))
                            {
                                DrawTurboWebOverlay(plateScaleAndMoveTransforms, scaleFactor, _canvasTruss, polygonMemberCount,
                                    polygonMemberCount.Polygon);
                            }
                        }

                        // Plates are added after the members, so the canvas renders them on top.
                        foreach (var member in polygonMembers.OfType<IComponentMember>().Where(x => x.ComponentPieceType == ComponentPieceType.Plate && x.Polygon.Any()))
                        {
                            var pointCollection = new PointCollection(member.Polygon.Select(x => new Point(x.X, x.Y)));
                            _canvasTruss.Children.Add(CreatePolygon(pointCollection, _zoomImagePlateFillBrush, plateScaleAndMoveTransforms));
                        }
                    }

                    // Stops here so the single-piece drawing below is never applied to a plate.
                    return;
                }

                // Stays 0 for posi struts, members, joists and gussets, which are drawn unrotated.
                var memberAngle = 0.0;

                if (SelectedMember.PosiStyle != PosiStyle.PosiStrut && 
                    SelectedMember.PosiStyle != PosiStyle.PosiMember && 
                    SelectedMember.PosiStyle != PosiStyle.PosiJoist && 
                    SelectedMember.ComponentPieceType != ComponentPieceType.Gusset)
                {
                    var minPoint = new Point(0, 0);
                    var maxPoint = new Point(0, 0);
                    FindDirectionVector(ref minPoint, ref maxPoint, SelectedMember);
                    // Angle in degrees of the longest edge; for an edge from (0,0) to (10,10) it
                    // is 45, and rotating by -45 lays it level.
                    memberAngle = (Math.Atan2(maxPoint.Y - minPoint.Y, maxPoint.X - minPoint.X) * 180) / Math.PI;
                }

                var points = new PointCollection(SelectedMember.Polygon.Select(x => RotatePointAboutOrigin(x, -memberAngle)));

                // Finds the bounds of the rotated points, not the stored ones, so the scale fits
                // the level shape.
                foreach (var point in points)
                {
                    if (point.X < minPointOfAllMembers.X)
                    {
                        minPointOfAllMembers.X = point.X;
                    }

                    if (point.Y < minPointOfAllMembers.Y)
                    {
                        minPointOfAllMembers.Y = point.Y;
                    }

                    if (point.X > maxPoinOfAllMembers.X)
                    {
                        maxPoinOfAllMembers.X = point.X;
                    }

                    if (point.Y > maxPoinOfAllMembers.Y)
                    {
                        maxPoinOfAllMembers.Y = point.Y;
                    }
                }

                var memberScaleAndMoveTransforms2 = GetCanvasTransformGroupAndScaleFactor(minPointOfAllMembers, maxPoinOfAllMembers, _pieceZoomScale / 100, out double scaleFactor2);

                // With an empty polygon nothing is drawn, though the transform above was still
                // built from the starting bounds.
                if (SelectedMember != null && SelectedMember.Polygon.Any())
                {
                    var polygon = CreatePolygon(points, _zoomImageSelectedMemberFillBrush, memberScaleAndMoveTransforms2);
                    _canvasTruss.Children.Add(polygon);

                    // Create turbo web overlay if needed
                    if (SelectedMember.TurboLeftFlag + SelectedMember.TurboRightFlag > 0)
                    {
                        // The overlay gets the rotated points as a float polygon, so it lines up
                        // with the rotated member.
                        DrawTurboWebOverlay(memberScaleAndMoveTransforms2, scaleFactor2, _canvasTruss, SelectedMember,
                            new Polygon2D(points.Select(p => new Point2D((float) (p.X), (float) (p.Y)))));
                    }
                }
            }
            else
            {
                // With no selection, or a whole-truss design selected, both the canvas and the
                // zoom bar are hidden.
                _canvasTruss.Visibility = Visibility.Hidden;
                _dockMemberZoom.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Sizes the canvas to the control, keeping room for the zoom bar when the height allows
        /// it. With a height of 400 and a bar of 30, the canvas gets 370, and the bar is placed at
        /// Y 370.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            _canvasTruss.Height = sizeInfo.NewSize.Height;
            _canvasTruss.Width = sizeInfo.NewSize.Width;

            if (_canvasTruss.Height > _dockMemberZoom.ActualHeight)
            {
                _canvasTruss.Height -= _dockMemberZoom.ActualHeight;
            }

            DrawCanvas();
        }

        /// <summary>
        /// Sets the refs to the endpoints of the longest polygon segment; the strict comparison
        /// keeps the first of equal lengths. A null piece or empty polygon leaves both unchanged,
        /// so (0,0) to (0,0) gives an angle of 0.
        /// </summary>
        private void FindDirectionVector(ref Point minPoint, ref Point maxPoint, IComponentMember piece)
        {
            if (piece != null)
            {
                if (piece.Polygon.Any())
                {
                    var maxLength = 0d;

                    foreach (var pieceSegment in piece.Polygon.Segments)
                    {
                        if (maxLength < pieceSegment.Direction().Length)
                        {
                            maxLength = pieceSegment.Direction().Length;

                            minPoint = new Point(pieceSegment.point1.X, pieceSegment.point1.Y);
                            maxPoint = new Point(pieceSegment.point2.X, pieceSegment.point2.Y);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Rotates by the given degrees about (0,0) with the standard rotation matrix; (1,0) turned
        /// by 90 gives about (0,1).
        /// </summary>
        private Point RotatePointAboutOrigin(Point2D pointToRotate, double angle)
        {
            var angleInRadians = angle * (Math.PI / 180);
            var x = ((Math.Cos(angleInRadians) * pointToRotate.X) - (Math.Sin(angleInRadians) * pointToRotate.Y));
            var y = ((Math.Sin(angleInRadians) * pointToRotate.X) + (Math.Cos(angleInRadians) * pointToRotate.Y));

            return new Point(x, y);
        }

        /// <summary>
        /// Steps down by SmallChange (5). The slider coerces its value to 1–100, and a change
        /// raises ValueChanged, which redraws.
        /// </summary>
        private void ZoomButtonMinus_Click(object sender, RoutedEventArgs e)
        {
            if (((RepeatButton)sender).Tag is Slider slider)
            {
                slider.Value -= slider.SmallChange;
            }
        }

        private void ZoomButtonPlus_Click(object sender, RoutedEventArgs e)
        {
            if (((RepeatButton)sender).Tag is Slider slider)
            {
                slider.Value += slider.SmallChange;
            }
        }

        /// <summary>
        /// Runs for slider drags and for button steps alike.
        /// </summary>
        private void SliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            _pieceZoomScale = e.NewValue;
            DrawCanvas();
        }
    }
}
