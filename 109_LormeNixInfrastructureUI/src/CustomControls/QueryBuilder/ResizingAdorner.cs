/*
 * Corner resize handles for an element, which also keep relationship lines attached to the table
 * being resized. Each of the four corner Thumbs has two handlers. DragDelta changes the adorned
 * element's Width, Height and Margin. PreviewMouseMove, while the left button is held, moves the
 * enclosing TableDecorator on its Canvas and re-anchors the start and end points of its
 * RelationshipLine geometries. Line positions come from TableDecorator.GetLocation, which gives
 * each property row's vertical offset within the table. A line point is clamped to the table's
 * bottom edge when that offset is greater than the table's rendered height.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace LormeNix.Infrastructure.UI.CustomControls.QueryBuilder
{
    /// <summary>
    /// Adorner with four 10x10 Thumbs, one centred on each corner of the adorned element; the
    /// adorned element is expected to sit inside a TableDecorator's template.
    /// </summary>
    public class ResizingAdorner : Adorner
    {
        // control value to prevent moving the control below lowest size
        private const double MIN_WIDTH = 20;
        private const double MIN_HEIGHT = 20;

        /// <summary>
        /// One Thumb per corner. Each is created once by BuildAdornerCorner in the constructor and
        /// is placed in ArrangeOverride.
        /// </summary>
        private Thumb topLeft, topRight, bottomLeft, bottomRight;
        /// <summary>
        /// Holds the four Thumbs so they become visual children of this adorner;
        /// VisualChildrenCount and GetVisualChild expose them to the layout and render system.
        /// </summary>
        private VisualCollection visualChildren;

        public ResizingAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            // The collection must exist before BuildAdornerCorner runs, because that method adds
            // each new Thumb to it.
            visualChildren = new VisualCollection(this);

            // The diagonal cursors match each corner: top-left and bottom-right resize along
            // NW-SE, and the other two along NE-SW.
            BuildAdornerCorner(ref topLeft, Cursors.SizeNWSE);
            BuildAdornerCorner(ref topRight, Cursors.SizeNESW);
            BuildAdornerCorner(ref bottomLeft, Cursors.SizeNESW);
            BuildAdornerCorner(ref bottomRight, Cursors.SizeNWSE);

            // DragDelta does the actual resizing of the adorned element.
            topLeft.DragDelta += new DragDeltaEventHandler(HandleTopLeft);
            topRight.DragDelta += new DragDeltaEventHandler(HandleTopRight);
            bottomLeft.DragDelta += new DragDeltaEventHandler(HandleBottomLeft);
            bottomRight.DragDelta += new DragDeltaEventHandler(HandleBottomRight);

            // PreviewMouseMove handlers move the table and its lines. Preview events tunnel, so
            // these run before the Thumb's own mouse-move handling that raises DragDelta.
            topLeft.PreviewMouseMove += TopLeft_PreviewMouseMove;
            bottomLeft.PreviewMouseMove += BottomLeft_PreviewMouseMove;
            topRight.PreviewMouseMove += TopRight_PreviewMouseMove;
            bottomRight.PreviewMouseMove += BottomRight_PreviewMouseMove;

        }

        /// <summary>
        /// Runs only while the left button is down, so plain hovering over the thumb changes
        /// nothing.
        /// </summary>
        private void TopLeft_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The pointer position is taken relative to the adorner's parent, and it becomes
                // the table's new top-left Canvas position.
                var newPosition = e.GetPosition(Parent as IInputElement);
                var element = AdornedElement as FrameworkElement;
                // The TableDecorator is found as the TemplatedParent of the adorned element.
                DrawingTopLeftRelationshipLines(element.TemplatedParent as TableDecorator, newPosition);
            }
        }

        private void BottomLeft_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The pointer is taken as the new bottom-left corner of the table.
                var newPosition = e.GetPosition(Parent as IInputElement);
                var element = AdornedElement as FrameworkElement;
                DrawingBottomLeftRelationshipLines(element.TemplatedParent as TableDecorator, newPosition);
            }
        }

        private void TopRight_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The pointer is taken as the new top-right corner; the line method subtracts the
                // table width from X to get the left edge.
                var newPosition = e.GetPosition(Parent as IInputElement);
                var element = AdornedElement as FrameworkElement;
                DrawingTopRightRelationshipLines(element.TemplatedParent as TableDecorator, newPosition);
            }
        }

        private void BottomRight_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The pointer is taken as the new bottom-right corner.
                var newPosition = e.GetPosition(Parent as IInputElement);
                var element = AdornedElement as FrameworkElement;
                DrawingBottomRightRelationshipLines(element.TemplatedParent as TableDecorator, newPosition);
            }
        }

        /// <summary>
        /// Dragging left widens the element and dragging down makes it taller; the right edge stays
        /// fixed.
        /// </summary>
        private void HandleBottomLeft(object sender, DragDeltaEventArgs args)
        {
            FrameworkElement adornedElement = AdornedElement as FrameworkElement;

            if (adornedElement == null) return;

            // A minimum size is put in place only when none was set (0), so an explicit MinWidth
            // or MinHeight on the element is kept.
            if (adornedElement.MinWidth == 0) adornedElement.MinWidth = MIN_WIDTH;
            if (adornedElement.MinHeight == 0) adornedElement.MinHeight = MIN_HEIGHT;

            // A positive HorizontalChange (pointer moving right) shrinks the width. For example,
            // with ActualWidth 100 and a change of +30, newWidth is 70; with a change of +95 the
            // width floors at MinWidth 20.
            double newWidth = Math.Max(adornedElement.ActualWidth - args.HorizontalChange, adornedElement.MinWidth);
            // Left margin grows by the width that was removed (100 - 70 = 30 in the example),
            // which moves the left edge and keeps the right edge where it was.
            adornedElement.Margin = new Thickness(adornedElement.Margin.Left + adornedElement.ActualWidth - newWidth,
                adornedElement.Margin.Top,
                adornedElement.Margin.Right,
                adornedElement.Margin.Bottom);

            adornedElement.Width = newWidth;
            // Height follows the pointer directly: moving down adds VerticalChange. It never goes
            // below MinHeight, and no margin change is needed because the top edge does not move.
            adornedElement.Height = Math.Max(adornedElement.ActualHeight + args.VerticalChange, adornedElement.MinHeight);
        }

        /// <summary>
        /// The top-left corner stays fixed, so only Width and Height change and Margin is left
        /// alone.
        /// </summary>
        private void HandleBottomRight(object sender, DragDeltaEventArgs args)
        {
            FrameworkElement adornedElement = AdornedElement as FrameworkElement;

            if (adornedElement == null) return;

            if (adornedElement.MinWidth == 0) adornedElement.MinWidth = MIN_WIDTH;
            if (adornedElement.MinHeight == 0) adornedElement.MinHeight = MIN_HEIGHT;

            // For example, ActualHeight 50 with VerticalChange -40 gives max(10, 20) = 20.
            adornedElement.Height = Math.Max(adornedElement.ActualHeight + args.VerticalChange, adornedElement.MinHeight);
            adornedElement.Width = Math.Max(adornedElement.ActualWidth + args.HorizontalChange, adornedElement.MinWidth);
        }

        /// <summary>
        /// Both left and top edges move, and the bottom-right corner stays put.
        /// </summary>
        private void HandleTopLeft(object sender, DragDeltaEventArgs args)
        {
            FrameworkElement adornedElement = AdornedElement as FrameworkElement;
            // The handler returns without action when it was not raised by a Thumb.
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            if (adornedElement.MinWidth == 0) adornedElement.MinWidth = MIN_WIDTH;
            if (adornedElement.MinHeight == 0) adornedElement.MinHeight = MIN_HEIGHT;

            // Both sizes are computed and clamped before the margin is set. The margin offsets
            // must use the clamped values so the opposite edges stay fixed even at the minimum
            // size.
            double newWidth = Math.Max(adornedElement.ActualWidth - args.HorizontalChange, adornedElement.MinWidth);
            double newHeight = Math.Max(adornedElement.ActualHeight - args.VerticalChange, adornedElement.MinHeight);
            // Left and top margins each grow by the amount the size shrank. For example, height 80
            // to 60 adds 20 to Margin.Top.
            adornedElement.Margin = new Thickness(adornedElement.Margin.Left + adornedElement.ActualWidth - newWidth,
                adornedElement.Margin.Top + adornedElement.ActualHeight - newHeight,
                adornedElement.Margin.Right,
                adornedElement.Margin.Bottom);

            adornedElement.Width = newWidth;
            adornedElement.Height = newHeight;

        }

        /// <summary>
        /// The top edge moves and the width grows to the right, so only the top margin changes.
        /// </summary>
        private void HandleTopRight(object sender, DragDeltaEventArgs args)
        {
            FrameworkElement adornedElement = this.AdornedElement as FrameworkElement;
            Thumb hitThumb = sender as Thumb;

            if (adornedElement == null || hitThumb == null) return;

            if (adornedElement.MinWidth == 0) adornedElement.MinWidth = MIN_WIDTH;
            if (adornedElement.MinHeight == 0) adornedElement.MinHeight = MIN_HEIGHT;

            // Moving the pointer up (negative VerticalChange) increases height. For example, 60 -
            // (-15) = 75, and the top margin drops by 15.
            double newHeight = Math.Max(adornedElement.ActualHeight - args.VerticalChange, adornedElement.MinHeight);
            adornedElement.Margin = new Thickness(adornedElement.Margin.Left,
                adornedElement.Margin.Top + adornedElement.ActualHeight - newHeight,
                adornedElement.Margin.Right,
                adornedElement.Margin.Bottom);

            adornedElement.Width = Math.Max(adornedElement.ActualWidth + args.HorizontalChange, adornedElement.MinWidth);
            adornedElement.Height = newHeight;
        }


        /// <summary>
        /// ref lets this method assign the caller's corner field directly.
        /// </summary>
        private void BuildAdornerCorner(ref Thumb cornerThumb, Cursor customizedCursor)
        {
            // A corner that already has a Thumb is left unchanged, so a Thumb is never added to
            // visualChildren twice.
            if (cornerThumb != null) return;

            cornerThumb = new Thumb();
            cornerThumb.Cursor = customizedCursor;
            cornerThumb.Height = cornerThumb.Width = 10;
            cornerThumb.Opacity = 0.4;
            cornerThumb.Background = new SolidColorBrush(Colors.MediumBlue);

            // Without this Add the Thumb would not be rendered or hit-tested, because the adorner
            // exposes only visualChildren.
            visualChildren.Add(cornerThumb);
        }

        /// <summary>
        /// Moves the table so its top-left is at the pointer, and moves each connected line end to
        /// the row of its property. Line ends where the table is the parent use ParentPropertyName
        /// and set StartPoint; those where it is the child use ChildPropertyName and set EndPoint.
        /// </summary>
        private void DrawingTopLeftRelationshipLines(TableDecorator tableDecorator, Point point)
        {
            Size size = tableDecorator.RenderSize;
            double height = size.Height;

            // When the business object has no QueryObjectRelations, the else branch runs instead
            // and updates the EndPoint of every line in the list.
            if (tableDecorator != null && tableDecorator.TableDecoratorBusinessObject.QueryObjectRelations.Count > 0)
            {
                foreach (RelationshipLine item in tableDecorator.RelationshipLineList)
                {
                    //FromStartPoint
                    if (item.ParentBusinessObjectName == tableDecorator.TableDecoratorBusinessObject.Name)
                    {
                        // Y is the pointer Y plus the property row offset. For example, the 3rd
                        // property gives 3 * 18 + 27 = 81.
                        Point fromStartPoint = new Point(point.X, point.Y + tableDecorator.GetLocation(item.ParentPropertyName));
                        // The Canvas.GetTop terms cancel, so this tests only whether the row
                        // offset exceeds the rendered height. For example, 81 > 60 moves the point
                        // to the table's bottom edge.
                        if (Canvas.GetTop(tableDecorator) + tableDecorator.GetLocation(item.ParentPropertyName) > height + Canvas.GetTop(tableDecorator))
                        {
                            fromStartPoint.Y = height + Canvas.GetTop(tableDecorator);
                        }

                        // The table is repositioned on every matching line, each time to the same
                        // pointer-based top and left.
                        Canvas.SetTop(tableDecorator, point.Y);
                        item.GeometryLine.StartPoint = fromStartPoint;
                        Canvas.SetLeft(tableDecorator, fromStartPoint.X);
                    }
                }

                foreach (RelationshipLine item in tableDecorator.RelationshipLineList)
                {
                    //ToEndPoint
                    if (item.ChildBusinessObjectName == tableDecorator.TableDecoratorBusinessObject.Name)
                    {
                        Point toEndPoint = new Point(point.X, point.Y + tableDecorator.GetLocation(item.ChildPropertyName));
                        if (Canvas.GetTop(tableDecorator) + tableDecorator.GetLocation(item.ChildPropertyName) > height + Canvas.GetTop(tableDecorator))
                        {
                            toEndPoint.Y = height + Canvas.GetTop(tableDecorator);
                        }

                        Canvas.SetTop(tableDecorator, point.Y);
                        item.GeometryLine.EndPoint = toEndPoint;
                        Canvas.SetLeft(tableDecorator, toEndPoint.X);
                    }
                }
            }
            else
            {
                // Nothing moves when the list is empty, including the table itself.
                if (tableDecorator.RelationshipLineList.Count > 0)
                {
                    foreach (RelationshipLine item in tableDecorator.RelationshipLineList)
                    {
                        // Every line is treated as ending at this table here, whatever its child
                        // name.
                        Point toEndPoint = new Point(point.X, point.Y + tableDecorator.GetLocation(item.ChildPropertyName));
                        if (Canvas.GetTop(tableDecorator) + tableDecorator.GetLocation(item.ChildPropertyName) > height + Canvas.GetTop(tableDecorator))
                        {
                            toEndPoint.Y = height + Canvas.GetTop(tableDecorator);
                        }

                        Canvas.SetTop(tableDecorator, point.Y);
                        item.GeometryLine.EndPoint = toEndPoint;

                        Canvas.SetLeft(tableDecorator, toEndPoint.X);
                    }
                }
            }



        }

        /// <summary>
        /// Moves the table with its bottom-left at the pointer. Line ends follow the pointer's X
        /// but keep their own row height.
        /// </summary>
        private void DrawingBottomLeftRelationshipLines(TableDecorator tableDecorator, Point point)
        {
            Size size = tableDecorator.RenderSize;
            double height = size.Height;
            // The branches follow the same pattern as the top-left version: parent ends first,
            // then child ends, or all end points when there are no relations.
            if (tableDecorator != null && tableDecorator.TableDecoratorBusinessObject.QueryObjectRelations.Count > 0)
            {
                foreach (RelationshipLine item in tableDecorator.RelationshipLineList)
                {
                    //FromStartPoint
                    if (item.ParentBusinessObjectName == tableDecorator.TableDecoratorBusinessObject.Name)
                    {
                        // This fires when the parent property's row offset is below the rendered
                        // height of the table.
                        if (Canvas.GetTop(tableDecorator) + tableDecorator.GetLocation(item.ParentPropertyName) > height + Canvas.GetTop(tableDecorator))
                        {
                            // point is a local copy of the Point struct. Once clamped, its Y stays
                            // changed for the rest of this call, including later lines and the
                            // SetBottom calls.
                            point.Y = height + Canvas.GetTop(tableDecorator);
                            item.GeometryLine.StartPoint = point;
                        }
                        else
                        {
                            // Only X follows the pointer; the existing Y of the start point is
                            // kept.
                            Point fromStartPoint = new Point(point.X, item.GeometryLine.StartPoint.Y);
                            item.GeometryLine.StartPoint = fromStartPoint;
                        }

                        Canvas.SetLeft(tableDecorator, point.X);
                        Canvas.SetBottom(tableDecorator, point.Y);
                    }
                }

                foreach (RelationshipLine item in tableDecorator.RelationshipLineList)
                {
                    //ToEndPoint
                    if (item.ChildBusinessObjectName == tableDecorator.TableDecoratorBusinessObject.Name)
                    {
                        // Absolute Canvas Y of the child property's row: the table's top plus the
                        // row offset.
                        double childPropertyPosition = Canvas.GetTop(tableDecorator) + tableDecorator.GetLocation(item.ChildPropertyName);
                        if (childPropertyPosition > height + Canvas.GetTop(tableDecorator))
                        {
                            point.Y = height + Canvas.GetTop(tableDecorator);
                            item.GeometryLine.EndPoint = point;
                        }
                        else
                        {
                            // The end point uses the pointer X and the row's absolute Y, even
                            // though the variable name says start.
                            Point fromStartPoint = new Point(point.X, childPropertyPosition);
                            item.GeometryLine.EndPoint = fromStartPoint;
                        }

                        Canvas.SetLeft(tableDecorator, point.X);
                        Canvas.SetBottom(tableDecorator, point.Y);
                    }
                }
            }
            else
            {
                if (tableDecorator.RelationshipLineList.Count > 0)
                {
                    foreach (RelationshipLine item in tableDecorator.RelationshipLineList)
                    {
                        double childPropertyPosition = Canvas.GetTop(tableDecorator) + tableDecorator.GetLocation(item.ChildPropertyName);
                        if (childPropertyPosition > height + Canvas.GetTop(tableDecorator))
                        {
                            point.Y = height + Canvas.GetTop(tableDecorator);
                            item.GeometryLine.EndPoint = point;
                        }
                        else
                        {
                            Point fromStartPoint = new Point(point.X, childPropertyPosition);
                            item.GeometryLine.EndPoint = fromStartPoint;
                        }
                    }

                    // Here the Canvas position is set once after the loop, using the last value of
                    // point.
                    Canvas.SetLeft(tableDecorator, point.X);
                    Canvas.SetBottom(tableDecorator, point.Y);
                }
            }
        }

        /// <summary>
        /// Treats the pointer as the table's top-right corner: the left edge is pointer X minus the
        /// rendered width. No null check comes before the first use here, unlike the other three
        /// methods.
        /// </summary>
        private void DrawingTopRightRelationshipLines(TableDecorator tableDecorator, Point point)
        {
            if (tableDecorator != null && tableDecorator.TableDecoratorBusinessObject.QueryObjectRelations.Count > 0)
            {
                foreach (RelationshipLine item in tableDecorator.RelationshipLineList)
                {
                    //FromStartPoint
                    if (item.ParentBusinessObjectName == tableDecorator.TableDecoratorBusinessObject.Name)
                    {
                        TableDecorator table = tableDecorator;
                        double height = table.RenderSize.Height;
                        double width = table.RenderSize.Width;

                        // For example, pointer X 300 and width 120 give a left edge of 180.
                        Point fromStartPoint = new Point(point.X - width, point.Y + tableDecorator.GetLocation(item.ParentPropertyName));
                        if (Canvas.GetTop(tableDecorator) + tableDecorator.GetLocation(item.ParentPropertyName) > height + Canvas.GetTop(tableDecorator))
                        {
                            fromStartPoint.Y = height + Canvas.GetTop(tableDecorator);
                        }

                        // The computed left edge is never allowed to be right of the table's
                        // current Canvas left; it is capped to that value.
                        if (fromStartPoint.X > Canvas.GetLeft(tableDecorator))
                        {
                            fromStartPoint.X = Canvas.GetLeft(tableDecorator);
                        }

                        Canvas.SetRight(tableDecorator, fromStartPoint.X);
                        Canvas.SetTop(tableDecorator, point.Y);
                        // After the move, the line attaches at the table's Canvas left rather than
                        // at the computed value.
                        fromStartPoint.X = Canvas.GetLeft(tableDecorator);
                        item.GeometryLine.StartPoint = fromStartPoint;
                    }
                }

                foreach (RelationshipLine item in tableDecorator.RelationshipLineList)
                {
                    //ToEndPoint
                    if (item.ChildBusinessObjectName == tableDecorator.TableDecoratorBusinessObject.Name)
                    {
                        TableDecorator table = tableDecorator;
                        double height = table.RenderSize.Height;
                        double width = table.RenderSize.Width;

                        Point toEndPoint = new Point(point.X - width, point.Y + tableDecorator.GetLocation(item.ChildPropertyName));
                        if (Canvas.GetTop(tableDecorator) + tableDecorator.GetLocation(item.ChildPropertyName) > height + Canvas.GetTop(tableDecorator))
                        {
                            toEndPoint.Y = height + Canvas.GetTop(tableDecorator);
                        }

                        if (toEndPoint.X > Canvas.GetLeft(tableDecorator))
                        {
                            toEndPoint.X = Canvas.GetLeft(tableDecorator);
                        }

                        Canvas.SetTop(tableDecorator, point.Y);
                        Canvas.SetRight(tableDecorator, toEndPoint.X);

                        toEndPoint.X = Canvas.GetLeft(tableDecorator);
                        item.GeometryLine.EndPoint = toEndPoint;
                    }
                }
            }
            else
            {
                // Without relations, every entry in RelationshipLineList has its EndPoint
                // moved.
                if (tableDecorator.RelationshipLineList.Count > 0)
                {
                    TableDecorator table = tableDecorator;
                    double height = table.RenderSize.Height;
                    double width = table.RenderSize.Width;

                    foreach (RelationshipLine item in tableDecorator.RelationshipLineList)
                    {
                        Point point1 = new Point(point.X - width, point.Y + tableDecorator.GetLocation(item.ChildPropertyName));
                        if (Canvas.GetTop(tableDecorator) + tableDecorator.GetLocation(item.ChildPropertyName) > height + Canvas.GetTop(tableDecorator))
                        {
                            point1.Y = height + Canvas.GetTop(tableDecorator);
                        }

                        if (point1.X > Canvas.GetLeft(tableDecorator))
                        {
                            point1.X = Canvas.GetLeft(tableDecorator);
                        }

                        Canvas.SetTop(tableDecorator, point.Y);
                        Canvas.SetRight(tableDecorator, point1.X);

                        point1.X = Canvas.GetLeft(tableDecorator);
                        item.GeometryLine.EndPoint = point1;
                    }
                }
            }
        }

        /// <summary>
        /// Treats the pointer as the table's bottom-right corner. Each line attaches at the table's
        /// Canvas left with the Y of its property row.
        /// </summary>
        private void DrawingBottomRightRelationshipLines(TableDecorator tableDecorator, Point point)
        {
            Size size = tableDecorator.RenderSize;
            double height = size.Height;
            if (tableDecorator != null && tableDecorator.TableDecoratorBusinessObject.QueryObjectRelations.Count > 0)
            {
                foreach (RelationshipLine item in tableDecorator.RelationshipLineList)
                {
                    //FromStartPoint
                    if (item.ParentBusinessObjectName == tableDecorator.TableDecoratorBusinessObject.Name)
                    {
                        double fromStartPoint = Canvas.GetTop(tableDecorator) + tableDecorator.GetLocation(item.ParentPropertyName);
                        // Despite its name, this holds the table's Canvas left coordinate, which
                        // becomes the line's X.
                        double width = Canvas.GetLeft(tableDecorator);
                        // This compares absolute values: the row's Canvas Y against the table's
                        // bottom edge (top plus height).
                        if (fromStartPoint > height + Canvas.GetTop(tableDecorator))
                        {
                            // The clamp writes into the local point, so the SetBottom below uses
                            // the table's bottom edge rather than the pointer Y.
                            point.Y = height + Canvas.GetTop(tableDecorator);
                            Point point1 = new Point(width, point.Y);
                            item.GeometryLine.StartPoint = point1;
                        }
                        else
                        {
                            Point point1 = new Point(width, fromStartPoint);
                            item.GeometryLine.StartPoint = point1;
                        }

                        // Called once per matching line, each time with the current point.
                        Canvas.SetRight(tableDecorator, point.X);
                        Canvas.SetBottom(tableDecorator, point.Y);
                    }
                }

                foreach (RelationshipLine item in tableDecorator.RelationshipLineList)
                {
                    //ToEndPoint
                    if (item.ChildBusinessObjectName == tableDecorator.TableDecoratorBusinessObject.Name)
                    {
                        double toEndPoint = Canvas.GetTop(tableDecorator) + tableDecorator.GetLocation(item.ChildPropertyName);
                        double width = Canvas.GetLeft(tableDecorator);
                        if (toEndPoint > height + Canvas.GetTop(tableDecorator))
                        {
                            point.Y = height + Canvas.GetTop(tableDecorator);
                            Point point1 = new Point(width, point.Y);
                            item.GeometryLine.EndPoint = point1;
                        }
                        else
                        {
                            Point point1 = new Point(width, toEndPoint);
                            item.GeometryLine.EndPoint = point1;
                        }

                        Canvas.SetRight(tableDecorator, point.X);
                        Canvas.SetBottom(tableDecorator, point.Y);
                    }
                }
            }
            else
            {
                if (tableDecorator.RelationshipLineList.Count > 0)
                {
                    foreach (RelationshipLine item in tableDecorator.RelationshipLineList)
                    {
                        // All lines update their EndPoint from ChildPropertyName when the business
                        // object has no relations.
                        double toEndPoint = Canvas.GetTop(tableDecorator) + tableDecorator.GetLocation(item.ChildPropertyName);
                        double width = Canvas.GetLeft(tableDecorator);
                        if (toEndPoint > height + Canvas.GetTop(tableDecorator))
                        {
                            point.Y = height + Canvas.GetTop(tableDecorator);
                            Point point1 = new Point(width, point.Y);
                            item.GeometryLine.EndPoint = point1;
                        }
                        else
                        {
                            Point point1 = new Point(width, toEndPoint);
                            item.GeometryLine.EndPoint = point1;
                        }
                    }

                    // Done once after the loop, using point as the last clamp left it.
                    Canvas.SetRight(tableDecorator, point.X);
                    Canvas.SetBottom(tableDecorator, point.Y);
                }

            }
        }

        // Overriden, See VisualChildrenCount, a property of Visual class
        protected override int VisualChildrenCount
        {
            get { return visualChildren.Count; }
        }

        // See GetVisualChild, a method of FrameworkElement class
        protected override Visual GetVisualChild(int index)
        {
            return visualChildren[index];
        }

        // For proper arrangement of the adorners
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The thumbs are placed relative to the adorned element's own rendered size, not
            // finalSize.
            FrameworkElement adornedElement = AdornedElement as FrameworkElement;

            double width = adornedElement.ActualWidth;
            double height = adornedElement.ActualHeight;

            // Each corner's size is the adorner's desired size capped by the element's size, so a
            // thumb never exceeds the element.
            double cornerWidth = Math.Min(DesiredSize.Width, width);
            double cornerHeight = Math.Min(DesiredSize.Height, height);

            // A negative offset of half the corner size centres the thumb on the corner. For
            // example, with a 200x100 element and 10x10 corners, topRight is at (195, -5).
            topLeft.Arrange(new Rect(-cornerWidth / 2, -cornerHeight / 2, cornerWidth, cornerHeight));
            topRight.Arrange(new Rect(width - cornerWidth / 2, -cornerHeight / 2, cornerWidth, cornerHeight));
            bottomLeft.Arrange(new Rect(-cornerWidth / 2, height - cornerHeight / 2, cornerWidth, cornerHeight));
            bottomRight.Arrange(new Rect(width - cornerWidth / 2, height - cornerHeight / 2, cornerWidth, cornerHeight));

            return finalSize;
        }
    }
}
