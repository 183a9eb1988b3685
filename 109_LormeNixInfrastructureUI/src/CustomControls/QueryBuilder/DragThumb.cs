/*
 * Lets the user drag a table element around a Canvas by a thumb inside it, and keeps the
 * relationship lines attached to that table following it. On each drag step the code walks up the
 * visual tree from the thumb to the element that sits directly on a Canvas. It moves that element
 * by the drag delta, keeping Left and Top from going below zero, then recomputes the ends of the
 * element's relationship lines. RelationshipLine holds the two query objects and properties that a
 * line joins, along with the LineGeometry whose points are rewritten here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;

namespace LormeNix.Infrastructure.UI.CustomControls.QueryBuilder
{
    internal class DragThumb : Thumb
    {
        /// <summary>
        /// The owner type passed to Register is Thumb rather than DragThumb.
        /// </summary>
        public static DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(Thumb), new PropertyMetadata(string.Empty));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public DragThumb()
            : base()
        {
            // Moving is done by hand in the DragDelta handler, since a Thumb does not reposition
            // anything itself.
            DragDelta += Thumb_DragDelta;

            // On load, an element placed at a negative Canvas offset is pulled back to zero, the
            // same lower bound that dragging enforces.
            Loaded += (s, args) =>
            {
                FrameworkElement element = this.GetTableDecorator(this);
                if(null == element)
                {
                    return;
                }

                if (VisualTreeHelper.GetParent(element) is Canvas)
                {
                    Canvas.SetLeft(element, Math.Max(Canvas.GetLeft(element), 0));
                    Canvas.SetTop(element, Math.Max(Canvas.GetTop(element), 0));
                }
            };
        }

        /// <summary>
        /// Climbs visual parents until one is a Canvas and returns the child just below that
        /// Canvas. For example, for Thumb → Grid → TableDecorator → Canvas it returns the
        /// TableDecorator. It returns null if no Canvas is found or the child is not a
        /// FrameworkElement.
        /// </summary>
        private FrameworkElement GetTableDecorator(UIElement element)
        {
            if (null == element)
            {
                return null;
            }
            UIElement parent = VisualTreeHelper.GetParent(element) as UIElement;
            Canvas canvas = parent as Canvas;

            // Stops when the parent is a Canvas, or when a parent is missing or not a UIElement.
            // In those last cases there is no Canvas, and null is returned.
            while (null != parent && canvas == null)
            {
                element = parent;
                parent = VisualTreeHelper.GetParent(element) as UIElement;
                canvas = parent as Canvas;
            }

            if (parent != null && canvas != null)
                return element as FrameworkElement;
            return null;
        }

        /// <summary>
        /// Updates the end point of all registered table decorator relationship lines. 
        /// </summary>
        /// <param name="thumb">Thumb of the table decorator</param>
        private void UpdateRelationshipLines(DragThumb thumb, FrameworkElement tableDecorator)
        {
            TableDecorator decorator = tableDecorator as TableDecorator;

            // The full start-and-end update runs only when the decorator sits directly in a
            // TableDiagram and its business object has at least one query relation. Any other case
            // falls to the simpler branch below.
            if (VisualTreeHelper.GetParent(tableDecorator) is TableDiagram && (decorator != null && decorator.TableDecoratorBusinessObject.QueryObjectRelations.Count > 0))
            {

                // Lines where this table is the parent get their StartPoint moved. X is the
                // table's left edge, and Y is the table top plus the row offset of the parent
                // property. Both are floored at zero.
                foreach (RelationshipLine relationShipLine in decorator.RelationshipLineList)
                {
                    if (relationShipLine.ParentBusinessObjectName == decorator.TableDecoratorBusinessObject.Name)
                    {
                        Point startPoint = new Point(Math.Max(Canvas.GetLeft(tableDecorator), 0), Math.Max(Canvas.GetTop(tableDecorator) + decorator.GetLocation(relationShipLine.ParentPropertyName), 0));
                        relationShipLine.GeometryLine.StartPoint = startPoint;
                    }
                    
                }
                
                // Lines where this table is the child get their EndPoint moved in the same way,
                // using the child property's row offset.
                foreach (RelationshipLine relationShipLine in decorator.RelationshipLineList)
                {
                    if (relationShipLine.ChildBusinessObjectName == decorator.TableDecoratorBusinessObject.Name)
                    {
                        Point endPoint = new Point(Math.Max(Canvas.GetLeft(tableDecorator), 0), Math.Max(Canvas.GetTop(tableDecorator) + decorator.GetLocation(relationShipLine.ChildPropertyName), 0));
                        double height = tableDecorator.RenderSize.Height;

                        // Caps Y at the table's bottom edge. For example, top 100, height 80 and a
                        // row offset of 120 give Y = 220, which is capped to 180. Start points get
                        // no such cap.
                        if (endPoint.Y > height + Canvas.GetTop(tableDecorator))
                        {
                            endPoint.Y = height + Canvas.GetTop(tableDecorator);
                        }
                        relationShipLine.GeometryLine.EndPoint = endPoint;
                    }
                    
                }
            }
            else
            {
                // Moves the EndPoint of every line in the list using its child property, whether
                // or not this table is that line's child.
                if (decorator != null && decorator.RelationshipLineList.Count > 0)
                {
                    foreach (RelationshipLine relationShipLine in decorator.RelationshipLineList)
                    {
                        Point endPoint = new Point(Math.Max(Canvas.GetLeft(tableDecorator), 0), Math.Max(Canvas.GetTop(tableDecorator) + decorator.GetLocation(relationShipLine.ChildPropertyName), 0));
                        double height = tableDecorator.RenderSize.Height;

                        if (endPoint.Y > height + Canvas.GetTop(tableDecorator))
                        {
                            endPoint.Y = height + Canvas.GetTop(tableDecorator);
                        }
                        relationShipLine.GeometryLine.EndPoint = endPoint;
                    }
                }

            }
        }



        /// <summary>
        /// The sender is the thumb that raised the event, so the table is found from it rather than
        /// from a stored reference.
        /// </summary>
        private void Thumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb thumb = sender as Thumb;
            FrameworkElement tableDecorator = this.GetTableDecorator(thumb);
            if(null == tableDecorator)
            {
                return;
            }
            if (VisualTreeHelper.GetParent(tableDecorator) is Canvas)
            {
                // The new position is the old position plus the drag delta, floored at zero. For
                // example, Left 5 with a HorizontalChange of -12 becomes 0.
                Canvas.SetLeft(tableDecorator, Math.Max(Canvas.GetLeft(tableDecorator) + e.HorizontalChange, 0));
                Canvas.SetTop(tableDecorator, Math.Max(Canvas.GetTop(tableDecorator) + e.VerticalChange, 0));

                // Runs after the move, because the line ends are read back from the updated
                // Canvas.Left and Canvas.Top.
                UpdateRelationshipLines(thumb as DragThumb, tableDecorator);
            }
        }
    }

    /// <summary>
    /// Class used to define a relationship line between Business Objects.
    /// </summary>
    public class RelationshipLine
    {
        #region Fields
        /// <summary>
        /// Stored by reference; the name properties below read through these fields each time, so
        /// they report the current names.
        /// </summary>
        private LormeNix.Infrastructure.Entity.IQueryObject _parentObject;
        private LormeNix.Infrastructure.Entity.IQueryObject _childObject;
        private LormeNix.Infrastructure.Entity.IQueryProperty _childProperty;
        private LormeNix.Infrastructure.Entity.IQueryProperty _parentProperty;
        private System.Windows.Media.LineGeometry _geometryLine;
        private System.Windows.Shapes.Path _path;
        #endregion
        #region Constructor
        /// <summary>
        /// Default constructor. Will initialize all private members.
        /// </summary>
        /// <param name="childProperty">Child property related to the Object</param>
        /// <param name="parentProperty">Parent property related to the Object</param>
        /// <param name="parentObject">Parent's Business Object.</param>
        /// <param name="childObject">Child's Business Object.</param>
        /// <param name="geometryLine">Linear path within the Object.</param>
        /// <param name="path">The drawing of the Relation ship line drawn between 2 Objects.</param>
        public RelationshipLine(LormeNix.Infrastructure.Entity.IQueryProperty childProperty, LormeNix.Infrastructure.Entity.IQueryProperty parentProperty,
			LormeNix.Infrastructure.Entity.IQueryObject parentObject, LormeNix.Infrastructure.Entity.IQueryObject childObject,
            LineGeometry geometryLine, System.Windows.Shapes.Path path)
        {
            this._childProperty = childProperty;
            this._parentProperty = parentProperty;
            this._childObject = childObject;
            this._parentObject = parentObject;
            // Nothing is checked here. A null object or property shows up only when its name
            // property is read, as a NullReferenceException.
            this._path = path;
            this._geometryLine = geometryLine;
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets the child's property name related to an Object.
        /// </summary>
        public string ChildPropertyName
        {
            get { return this._childProperty.Name; }
        }
        /// <summary>
        /// Gets the parent's property name related to an Object.
        /// </summary>
        public string ParentPropertyName
        {
            get { return this._parentProperty.Name; }
        }
        /// <summary>
        /// Gets the child's Business Object name.
        /// </summary>
        public string ChildBusinessObjectName
        {
            get { return _childObject.Name; }
        }
        /// <summary>
        /// Gets the parent's Business Object name.
        /// </summary>
        public string ParentBusinessObjectName
        {
            get { return _parentObject.Name; }
        }
        /// <summary>
        /// Gets the linear path of the drawn relationship line within an Object.
        /// </summary>
        public System.Windows.Media.LineGeometry GeometryLine
        {
            // DragThumb mutates this geometry's StartPoint and EndPoint in place to reroute the
            // line; it never replaces the object.
            get { return _geometryLine; }
        }
        /// <summary>
        /// Gets the drawing of the entire relationship line.
        /// </summary>
        public System.Windows.Shapes.Path PathLine
        {
            // DragThumb does not use this; it changes only the geometry.
            get { return _path; }
        }
        #endregion




    }
}
