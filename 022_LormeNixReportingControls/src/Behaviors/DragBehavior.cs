using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace LormeNix.Reporting.Controls.Behaviors
{
    /// <summary>
    /// Creates an attachable property allowing you to provide an ICommand to a UI element to be invoked whenever a the Thumb.DragDeltaEvent, or equivalents using UI Events are triggered.
    /// </summary>
    public static class DragBehavior
    {
        #region Attached Properties

        /// <summary>
        /// Drives the command from Thumb.DragDelta on a Thumb, or from left-button press, move,
        /// release and capture loss on any other UIElement.
        /// </summary>
        private class DragImplementation : BaseBehavior
        {
            #region DragDeltaContext

            /// <summary>
            /// Tracks one press-and-drag on one element: the reference position and the last delta
            /// reported to the command.
            /// </summary>
            private class DragDeltaContext
            {
                #region Private Fields

                private Visual _parent;
                private Visual _target;
                private Point _previousPosition;
                private Vector _previousDelta;
                private bool _isDragStarted;

                #endregion

                #region Properties

                /// <summary>
                /// Gets the total horizontal drag distance.
                /// </summary>
                public Vector PreviousDelta
                {
                    get { return _previousDelta; }
                }

                #endregion

                #region Constructors

                public DragDeltaContext(Visual targetObject, MouseEventArgs e)
                {
                    _target = targetObject;

                    _parent = null;
                    // Walks to the root of the visual tree and keeps the outermost IInputElement
                    // ancestor, so positions are measured against a frame that does not move with
                    // the dragged element.
                    for (Visual current = targetObject; current != null; current = VisualTreeHelper.GetParent(current) as Visual)
                    {
                        if (current is IInputElement)
                        {
                            _parent = current;
                        }
                    }

                    if (_parent == null)
                    {
                        _parent = targetObject;
                    }

                    // The press position becomes the reference for the first threshold test in
                    // UpdateDragPosition.
                    _previousPosition = e.GetPosition(_parent as IInputElement);
                    _previousDelta = new Vector(0, 0);
                    _isDragStarted = false;
                }

                #endregion

                #region Public Methods

                /// <summary>
                /// Returns true when a delta should be reported. Before the drag starts, the move
                /// must exceed the system minimum drag distance; afterwards, any move with squared
                /// length above 0.1 counts.
                /// </summary>
                public bool UpdateDragPosition(MouseEventArgs e)
                {
                    Point newPosition = e.GetPosition(_parent as IInputElement);

                    Vector newDelta;
                    // When the element has no separate ancestor, the delta is taken in its own
                    // coordinates.
                    if (_parent == _target)
                    {
                        newDelta = newPosition - _previousPosition;
                    }
                    else
                    {
                        /// _parent is guaranteed to have _target as a descendant, TransformToDescendant cannot return null.
                        GeneralTransform transform = _parent.TransformToDescendant(_target);
                        // Both points are mapped into the target's coordinates, so the delta
                        // follows the element's own scale and rotation.
                        Point previousPositionDescendant = transform.Transform(_previousPosition);
                        Point newPositionDescendant = transform.Transform(newPosition);
                        newDelta = newPositionDescendant - previousPositionDescendant;
                    }

                    // After the drag has started, each accepted move resets the reference, so
                    // later deltas are step-by-step, not measured from the press.
                    if (_isDragStarted)
                    {
                        if (newDelta.LengthSquared > 0.1)
                        {
                            /// Suppress calls where the mouse hasn't moved.
                            _previousPosition = newPosition;
                            _previousDelta = newDelta;
                            return true;
                        }
                        return false;
                    }

                    // Example: if the minimum horizontal distance is 4, a 3-pixel move is ignored
                    // and a 5-pixel move starts the drag. The reference stays at the press point
                    // until then.
                    if (Math.Abs(newDelta.X) > SystemParameters.MinimumHorizontalDragDistance ||
                        Math.Abs(newDelta.Y) > SystemParameters.MinimumVerticalDragDistance)
                    {
                        _isDragStarted = true;
                        _previousPosition = newPosition;
                        _previousDelta = newDelta;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                #endregion
            }

            #endregion

            #region Private Fields

            /// <summary>
            /// Maps source UI elements to drag deltas.  Used when handling UI events.
            /// </summary>
            private Dictionary<Visual, DragDeltaContext> _positionByParentObject;

            #endregion

            #region Constructors

            public DragImplementation() : base(typeof(DragBehavior), true)
            {
                _positionByParentObject = new Dictionary<Visual, DragDeltaContext>();
            }

            #endregion

            #region Private Methods

            /// <summary>
            /// Triggered when a Thumb is dragged.
            /// </summary>
            private void OnThumbDragDelta(object sender, DragDeltaEventArgs e)
            {
                if (sender is DependencyObject senderAsDependencyObject)
                {
                    DispatchCommand(senderAsDependencyObject, GetCommand(senderAsDependencyObject), ResolveParameter(senderAsDependencyObject, e));
                }
            }

            /// <summary>
            /// Triggered when the mouse moves over a UI element that the command is attached to.
            /// </summary>
            private void OnUiElementMouseMove(object sender, MouseEventArgs e)
            {
                if (sender is Visual source && _positionByParentObject.TryGetValue(source, out var position))
                {
                    if (position.UpdateDragPosition(e))
                    {
                        object parameter = ResolveParameter(source, e);
                        DispatchCommand(source, GetCommand(source), parameter);
                    }
                }
            }

            /// <summary>
            /// Triggered when the left mouse button is pressed down on a UI element that the command is attached to.
            /// </summary>
            private void OnUiElementMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
            {
                if (sender is Visual source)
                {
                    if (source is IInputElement sourceAsInput)
                    {
                        // The context is stored before TestCanExecute so that building the default
                        // parameter can already find it.
                        _positionByParentObject[source] = new DragDeltaContext(source, e);
                        // The context is dropped if the command cannot execute or capture fails,
                        // so later moves raise nothing.
                        if (!TestCanExecute(source, GetCommand(source), ResolveParameter(source, e), false) || !Mouse.Capture(sourceAsInput))
                        {
                            _positionByParentObject.Remove(source);
                        }
                    }
                }
            }

            /// <summary>
            /// Triggered when the left mouse button is released while on a UI element that the command is attached to.
            /// </summary>
            private void OnUiElementMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
            {
                /// Release the mouse.
                Mouse.Capture(null);

                // A release reports one last delta if the pointer moved past the threshold since
                // the last report. Releasing capture first can also trigger the capture-lost path;
                // removing the context ensures only one of them reports.
                OnUiElementDragEnd(sender as Visual, e);
            }

            /// <summary>
            /// Triggered when the mouse capture is lost on a UI element that the command is attached to.
            /// </summary>
            private void OnUiElementMouseCaptureLost(object sender, MouseEventArgs e)
            {
                OnUiElementDragEnd(sender as Visual, e);
            }

            /// <summary>
            /// Triggered when a UI interaction results in a drag occurring.
            /// <param name="e">Args must be castable to type of MouseEventArgs.</param>
            /// </summary>
            private void OnUiElementDragEnd(Visual source, MouseEventArgs e)
            {
                // Removing the context first makes a second end call for the same drag do nothing.
                if (source != null && _positionByParentObject.TryGetValue(source, out var startPosition))
                {
                    _positionByParentObject.Remove(source);
                    if (startPosition.UpdateDragPosition(e))
                    {
                        DispatchCommand(source, GetCommand(source), ResolveParameter(source, e));
                    }
                }
            }

            #endregion

            #region BaseBehavior Methods

            public override void Attach(DependencyObject target)
            {
                if (target is Thumb sourceAsThumb)
                {
                    sourceAsThumb.DragDelta += OnThumbDragDelta;
                }
                else if (target is UIElement sourceAsUiElement)
                {
                    if (sourceAsUiElement is UIElement element)
                    {
                        element.PreviewMouseLeftButtonDown += OnUiElementMouseLeftButtonDown;
                        element.MouseMove += OnUiElementMouseMove;
                        element.MouseLeftButtonUp += OnUiElementMouseLeftButtonUp;
                        Mouse.AddLostMouseCaptureHandler(element, OnUiElementMouseCaptureLost);
                    }
                }
            }

            public override void Detach(DependencyObject target)
            {
                if (target is Thumb sourceAsThumb)
                {
                    sourceAsThumb.DragDelta -= OnThumbDragDelta;
                }
                else if (target is UIElement sourceAsUiElement)
                {
                    if (sourceAsUiElement is UIElement element)
                    {
                        element.PreviewMouseLeftButtonDown -= OnUiElementMouseLeftButtonDown;
                        element.MouseMove -= OnUiElementMouseMove;
                        element.MouseLeftButtonUp -= OnUiElementMouseLeftButtonUp;
                        Mouse.RemoveLostMouseCaptureHandler(element, OnUiElementMouseCaptureLost);
                        // Clears any drag still in progress, so the map does not keep a detached
                        // element alive.
                        _positionByParentObject.Remove(element);
                    }
                }
            }

            /// <summary>
            /// Thumb drags report the Thumb's own change; mouse drags report the last delta the
            /// context accepted, or 0,0 when no drag context exists. Other events get the base
            /// parameter, which is wrapped as Tag in both drag cases.
            /// </summary>
            protected override object CreateDefaultCommandParameter(DependencyObject source, EventArgs e)
            {
                object parameter;
                if (e is DragDeltaEventArgs argsAsDragDelta)
                {
                    parameter = new DragParameterInternal(argsAsDragDelta.HorizontalChange, argsAsDragDelta.VerticalChange, base.CreateDefaultCommandParameter(source, e));
                }
                else if (e is MouseEventArgs argsAsMouse)
                {
                    if (_positionByParentObject.TryGetValue(source as Visual, out var dragDeltaContext))
                    {
                        Vector delta = dragDeltaContext.PreviousDelta;
                        parameter = new DragParameterInternal(delta.X, delta.Y, base.CreateDefaultCommandParameter(source, e));
                    }
                    else
                    {
                        parameter = new DragParameterInternal(0, 0, base.CreateDefaultCommandParameter(source, e));
                    }
                }
                else
                {
                    parameter = base.CreateDefaultCommandParameter(source, e);
                }

                return parameter;
            }

            #endregion
        }

        /// <summary>
        /// Immutable delta and tag handed to the drag command.
        /// </summary>
        private class DragParameterInternal : IDragParameter, IBehaviorParameter
        {
            #region Private Fields

            private double _horizontalDelta;
            private double _verticalDelta;
            private object _tag;

            #endregion

            #region Constructors

            public DragParameterInternal(double dx, double dy, object tag)
            {
                _horizontalDelta = dx;
                _verticalDelta = dy;
                _tag = tag;
            }

            #endregion

            #region Public Properties

            /// <summary>
            /// Gets the horizontal distance moved by the drag.
            /// </summary>
            public double HorizontalDelta
            {
                get { return _horizontalDelta; }
            }

            /// <summary>
            /// Gets the vertical distance moved by the drag.
            /// </summary>
            public double VerticalDelta
            {
                get { return _verticalDelta; }
            }

            /// <summary>
            /// Gets the tag for this drag action.
            /// </summary>
            public object Tag
            {
                get { return _tag; }
            }

            #endregion
        }

        private static readonly DragImplementation _instance = new DragImplementation();

        /// <summary>
        /// Gets the command to be executed when the Thumb.DragDelta event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <returns>The command to be invoked when the Thumb.DragDelta event is fired</returns>
        public static ICommand GetDragCommand(DependencyObject target)
        {
            return _instance.GetCommand(target);
        }

        /// <summary>
        /// Sets the command to be executed when the Thumb.DragDelta event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value">Command to be executed</param>
        public static void SetDragCommand(DependencyObject target, ICommand value)
        {
            _instance.SetCommand(target, value);
        }

        /// <summary>
        /// Gets the parameter that will be passed to the command to be executed when the Thumb.DragDelta event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <returns>Parameter that will be passed to the command to be executed</returns>
        public static object GetDragCommandParameter(DependencyObject target)
        {
            return _instance.GetCommandParameter(target);
        }

        /// <summary>
        /// Sets the parameter that will be passed to the command to be executed when the Thumb.DragDelta event is raised.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="value">Parameter</param>
        public static void SetDragCommandParameter(DependencyObject target, object value)
        {
            _instance.SetCommandParameter(target, value);
        }

        #endregion
    }
}
