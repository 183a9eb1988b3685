using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Controls.Behaviors;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.ReportEngine.CustomReportItems;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.View.FrameImage;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    /// <summary>
    /// A view model making interactive diagram sections from a view port and a diagram.
    /// </summary>
    public class InteractiveDiagramViewModel : BaseObservable
    {
        /// <summary>
        /// A view-model for the data in the drawing.
        /// </summary>
        private class DiagramSection : BaseObservable
        {
            #region Fields

            protected IBaseInteractive      _source;

            private DrawingGroup            _drawingSection;

            private Geometry                _sectionBounds;
            private Rect                    _simpleBounds;
            private double                  _originX;
            private double                  _originY;

            private double                  _sectionOffsetX;
            private double                  _sectionOffsetY;

            private bool                    _isSelected;
            private bool _canMove;

            #endregion //Fields

            #region Properties

            /// <summary>
            /// Gets the interactive artefact behind this section.
            /// </summary>
            public IBaseInteractive Source
            {
                get { return _source; }
            }

            /// <summary>
            /// Gets the drawing to be presented
            /// </summary>
            public Drawing SectionImage
            {
                get { return _drawingSection; }
            }

            /// <summary>
            /// Gets the outline (bounds) of this section.
            /// </summary>
            public Geometry SectionBounds
            {
                get { return _sectionBounds; }
            }

            /// <summary>
            /// Gets the x-origin of this section of the data in the drawing in the viewport.
            /// </summary>
            public double OriginX
            {
                get { return _originX; }
            }

            /// <summary>
            /// Gets the y-origin of this section of the data in the drawing in the viewport.
            /// The origin is the bottom left of the drawing.
            /// </summary>
            public double OriginY
            {
                get { return _originY; }
            }

            #region Behaviour members

            /// <summary>
            /// Gets whether this section supports selection
            /// </summary>
            public bool CanSelect
            {
                // Only editable artefacts (labels and dimensions) can be selected; plain sections
                // only render.
                get { return (null != _source) && (_source is IEditableInteractive); }
            }

            /// <summary>
            /// Gets or sets whether this section is selected.
            /// </summary>
            public bool IsSelected
            {
                get { return _isSelected; }
                set { UpdateProperty("IsSelected", ref _isSelected, value); }
            }

            /// <summary>
            /// Gets or sets whether this section supports position adjustment.
            /// </summary>
            public bool CanMove
            {
                get { return _canMove; }
                protected set { UpdateProperty("CanMove", ref _canMove, value); }
            }

            /// <summary>
            /// Gets whether this section supports deletion.
            /// </summary>
            public virtual bool CanDelete
            {
                get { return false; }
            }

            /// <summary>
            /// Gets or sets whether the section is eligible for deletion.
            /// Labels are the only sections that support deletion.
            /// </summary>
            public virtual bool IsDeleted
            {
                get { return false; }
                // Plain sections cannot be deleted, so setting this flag is a programming error;
                // callers check CanDelete first.
                set { throw new InvalidOperationException(); }
            }

            #endregion //Behaviour members

            #endregion //Properties

            #region Creation

            /// <summary>
            /// Ctor.
            /// </summary>
            public DiagramSection(IBaseInteractive source)
            {
                _source = source;
                // Builds bounds and the initial drawing immediately, so every section is
                // renderable once constructed.
                RefreshSection();
            }

            #endregion //Creation

            #region Behaviour

            /// <summary>
            /// Called when the origin is updated.
            /// </summary>
            public virtual bool UpdatePosition(double dx, double dy)
            {
                // A zero-length drag does not redraw and reports false so callers can tell nothing
                // changed.
                if (CanMove && (Math.Abs(dx) > 0 || Math.Abs(dy) > 0))
                {
                    RefreshSection();
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Called to reset the position back to the original.
            /// </summary>
            public virtual void Reset()
            {
                RefreshSection();
            }

            /// <summary>
            /// Calculate the current origin.
            /// </summary>
            protected virtual Vector2 CalculateCurrentOrigin()
            {
                return _source.Origin;
            }

            #endregion //Behaviour

            #region Implementation

            /// <summary>
            /// Bounds are computed once, on the first call, and reused; later calls only move the
            /// origin and redraw the image.
            /// </summary>
            protected void RefreshSection()
            {
                bool updateBounds = false;

                Vector2 origin = _source.Origin;

                // Cache a geometry of the outline (bounds) of the section.
                if (_sectionBounds == null)
                {
                    IList<Vector2> boundsPoints = _source.Bounds;
                    if (boundsPoints != null)
                    {
                        // Three or more points form a closed polygon outline.
                        if (boundsPoints.Count > 2)
                        {
                            // This is an arbitrary shape, define the outline by the list of points.
                            var polyLine = new StreamGeometry();
                            using (StreamGeometryContext context = polyLine.Open())
                            {
                                context.BeginFigure(new Point(boundsPoints[0].X, boundsPoints[0].Y), true, /*IsClosed*/ true);
                                for (int i = 1; i < boundsPoints.Count; ++i)
                                {
                                    Vector2 p = boundsPoints[i];
                                    context.LineTo(new Point(p.X, p.Y), true, false);
                                }

                            }
                            polyLine.Freeze();
                            _sectionBounds = polyLine;
                            updateBounds = true;
                        }
                        else
                        {
                            // Two points closer than 0.5 are treated as a single point, so no
                            // degenerate zero-length rectangle is built.
                            if (boundsPoints.Count > 1 && !boundsPoints[0].IsNearEqual(boundsPoints[1], 0.5))
                            {
                                // This is a line, create a rectangle with double the with
                                var path = new LineSegment2(boundsPoints[0], boundsPoints[1]);
                                // Offsets of 0.5 on each side give the line a hit area one unit
                                // wide.
                                Vector2 tl = path.CalculatePerpendicularPoint(0, 0.5);
                                Vector2 bl = path.CalculatePerpendicularPoint(0, -0.5);
                                Vector2 tr = path.CalculatePerpendicularPoint(1, 0.5);
                                Vector2 br = path.CalculatePerpendicularPoint(1, -0.5);
                                var polyLine = new StreamGeometry();
                                using (StreamGeometryContext context = polyLine.Open())
                                {
                                    context.BeginFigure(new Point(tl.X, tl.Y), true, true);
                                    context.LineTo(new Point(tr.X, tr.Y), true, false);
                                    context.LineTo(new Point(br.X, br.Y), true, false);
                                    context.LineTo(new Point(bl.X, bl.Y), true, false);
                                }
                                polyLine.Freeze();
                                _sectionBounds = polyLine;
                                updateBounds = true;
                            }
                            else
                            {
                                if (boundsPoints.Count > 0)
                                {
                                    // This is a point, make an ellipse
                                    Vector2 centre = boundsPoints[0];
                                    // For a single point, its coordinates are used as the ellipse
                                    // radii around (0,0), not as a centre.
                                    _sectionBounds = new EllipseGeometry(new Point(0, 0), Math.Abs(centre.X), Math.Abs(centre.Y));
                                    _sectionBounds.Freeze();
                                    updateBounds = true;
                                }
                                else
                                {
                                    // With no points there is no outline, and the simple bounds
                                    // collapse to a zero-size rectangle at the origin.
                                    _sectionBounds = null;
                                }
                            }
                        }
                    }
                    if (_sectionBounds == null)
                    {
                        _simpleBounds = new Rect(origin.X, origin.Y, 0.0, 0.0);
                    }
                    else
                    {
                        // Bounds must be taken before wrapping, since they define the translation
                        // applied to the group.
                        _simpleBounds = _sectionBounds.Bounds;

                        // Take the opportunity to wrap the section bounds geometry in a transform, so that the geometry is drawn about around the origin.
                        var geometryGroup = new GeometryGroup();
                        geometryGroup.Children.Add(_sectionBounds);
                        // Shifts the outline so its top-left sits at (0,0); e.g. bounds starting
                        // at (40,25) are translated by (-40,-25).
                        geometryGroup.Transform = new TranslateTransform(-_simpleBounds.X, -_simpleBounds.Y);
                        _sectionBounds = geometryGroup;
                    }
                    // Work out how to offset into the drawing.
                    _sectionOffsetX = -_simpleBounds.X;
                    // The same offset moves the origin, so image and outline line up in the
                    // section's local coordinates.
                    _sectionOffsetY = -_simpleBounds.Y;
                }

                // Update the origin of this object from the interactive object's current origin.
                Vector2 currentOrigin = CalculateCurrentOrigin();
                // Example: current origin (100,50) with bounds starting at (40,25) gives OriginX
                // 60 and OriginY 25.
                _originX = currentOrigin.X - _sectionOffsetX;
                _originY = currentOrigin.Y - _sectionOffsetY;

                var drawingSection = new DrawingGroup();
                using (DrawingContext context = drawingSection.Append())
                {
                    // The source draws relative to the section origin, so the image stays small
                    // and the view positions it.
                    var graphicsContext = new DrawingSectionGraphicsContext(context, _originX, _originY);
                    _source.Draw(graphicsContext);
                }
                // Frozen drawings are immutable, so a new group is built on every refresh instead
                // of being edited.
                drawingSection.Freeze();
                _drawingSection = drawingSection;

                OnPropertyChanged("OriginX");
                OnPropertyChanged("OriginY");
                OnPropertyChanged("SectionImage");
                // Bounds are raised only when they were just built, since they never change after
                // the first refresh.
                if (updateBounds == true)
                {
                    OnPropertyChanged("SectionBounds");
                }
            }

            /// <summary>
            /// Transform a feature point from the coordinate system of the diagram to a point relative to this section's bounds.
            /// </summary>
            private Point CreateOffsetPoint(Vector2 diagramPoint)
            {
                // Inverse of the origin offset: a diagram point equal to the origin maps to (0,0).
                return new Point(diagramPoint.X - _originX, diagramPoint.Y - _originY);
            }

            #endregion //Implementation
        }

        /// <summary>
        /// A view model for a section of the diagram that supports editing (labels and dimensions).
        /// </summary>
        private class EditableDiagramSection : DiagramSection
        {
            #region Properties

            /// <summary>
            /// Gets whether this section supports deletion.
            /// </summary>
            public override bool CanDelete
            {
                // The cast holds because this class is only built from IEditableInteractive
                // sources.
                get { return ((IEditableInteractive) Source).CanDelete; }
            }

            /// <summary>
            /// Gets or sets whether the section is eligible for deletion.
            /// Labels are the only sections that support deletion.
            /// </summary>
            public override bool IsDeleted
            {
                get { return ((IEditableInteractive) Source).IsDeleted; }
                set
                {
                    var source = (IEditableInteractive) Source;
                    // Raises no notification when the value is unchanged, avoiding needless UI
                    // updates.
                    if (source.IsDeleted != value)
                    {
                        source.IsDeleted = value;
                        OnPropertyChanged("IsDeleted");
                    }
                }
            }

            #endregion //Properties

            /// <summary>
            /// Ctor.
            /// </summary>
            public EditableDiagramSection(IEditableInteractive interactiveSource)
                : base(interactiveSource)
            {
            }

            #region Behaviour

            /// <summary>
            /// Called to reset the position back to the original.
            /// </summary>
            public override void Reset()
            {
                ((IEditableInteractive) Source).Reset();
                // The source reset may restore a deleted section, so the deleted flag is
                // re-announced before redrawing.
                OnPropertyChanged("IsDeleted");
                RefreshSection();
            }

            #endregion //Behaviour
        }

        private class LabelDiagramSection : EditableDiagramSection
        {
            public LabelDiagramSection(ILabel label)
                : base(label)
            {
                CanMove = true;
            }

            public override bool UpdatePosition(double dx, double dy)
            {
                var source = (ILabel) Source;
                // Update movement delta amount.
                var delta = new Vector2(dx, dy);
                // Deltas accumulate, so one drag reported in several steps moves the label by
                // their sum.
                source.Delta = source.Delta + delta;

                return base.UpdatePosition(dx, dy);
            }

            protected override Vector2 CalculateCurrentOrigin()
            {
                var source = (ILabel) Source;
                // The label's original origin is left untouched; only the delta changes, so Reset
                // can restore it.
                return source.Origin + source.Delta;
            }
        }

        private class DimensionDiagramSection : EditableDiagramSection
        {
            public DimensionDiagramSection(IDimension dimension)
                : base(dimension)
            {
                CanMove = true;
            }

            public override bool UpdatePosition(double dx, double dy)
            {
                var source = (IDimension) Source;

                // Project delta onto the axis of the dimension and calculate the magnitude.
                Vector2 axis = source.MovementAxis;
                // Normalising makes the projection a true length along the axis; a zero axis would
                // give an unusable direction.
                axis.Normalise();
                // Dot product with the unit axis; e.g. axis (1,0) and drag (3,4) gives scale 3,
                // ignoring the vertical part.
                double scale = dx*axis.X + dy*axis.Y;

                // If the movement isn't significant to within a developer resolution, ignore it.
                if (Tolerance.IsNearZero(scale, 0.1) == true)
                {
                    return false;
                }

                // Update movement delta amount.
                Vector2 delta = axis*scale;
                // A dimension's delta is a scalar distance along its axis, unlike a label's vector
                // delta.
                source.Delta = source.Delta + scale;

                // The base receives the projected movement, so its zero check tests the movement
                // actually applied.
                return base.UpdatePosition(delta.X, delta.Y);
            }

            protected override Vector2 CalculateCurrentOrigin()
            {
                var source = (IDimension) Source;
                Vector2 axis = source.MovementAxis;
                axis.Normalise();
                // Rebuilds the offset from the stored scalar, so it follows the axis direction at
                // draw time.
                Vector2 scaled = axis*source.Delta;
                return source.Origin + scaled;
            }
        }

        #region Fields

        private DiagramTabViewModel                         _diagramTabViewModel;
        private IDiagram                                    _diagram;
        private ViewportDefinition                          _viewport;

        private ObservableCollection<DiagramSection>        _sections;
        private DiagramSection _selectedItem;

        #endregion //Fields

        #region Properties

        public DiagramTabViewModel DiagramTabViewModel
        {
            get { return _diagramTabViewModel; }
        }

        public IDiagram InteractiveDiagram
        {
            get { return _diagram; }
        }

        public ViewportDefinition Viewport
        {
            get { return _viewport; }
        }

        /// <summary>
        /// Gets the viewport width in WPF units.
        /// </summary>
        public double ViewportWidth
        {
            get { return _viewport.WidthInWpfUnits; }
        }

        /// <summary>
        /// Gets the viewport height in WPF units.
        /// </summary>
        public double ViewportHeight
        {
            get { return _viewport.HeightInWpfUnits; }
        }

        /// <summary>
        /// Gets the content of the drawing, divided into selectable, moveable sections.
        /// </summary>
        public ICollection Sections
        {
            get { return _sections; }
        }

        /// <summary>
        /// Gets or sets the currently selected item.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                var value2 = value as DiagramSection;

                DiagramSection current = _selectedItem;
                // Selection flags are only toggled when the selection actually changes, keeping
                // exactly one section marked selected.
                if (UpdateProperty<DiagramSection>("SelectedItem", ref _selectedItem, value2))
                {
                    if (null != current)
                    {
                        current.IsSelected = false;
                    }
                    if (null != value2)
                    {
                        value2.IsSelected = true;
                    }
                    // The ribbon tab is told separately so commands bound there, such as delete,
                    // re-query their state.
                    _diagramTabViewModel.OnParentPropertyChanged("SelectedItem");
                }
            }
        }

        public ICommand SelectSectionCommand { get; private set; }

        public ICommand DragSectionCommand { get; private set; }
        #endregion //Properties

        #region Creation

        /// <summary>
        /// Ctor.
        /// </summary>
        public InteractiveDiagramViewModel(ViewportDefinition viewport, IDiagram diagram)
        {
            // The tab view model receives this instance before the remaining fields are set, so it
            // must not use them during construction.
            _diagramTabViewModel = new DiagramTabViewModel(this);

            _viewport = viewport;
            _diagram = diagram;

            // Get a list of all the interactive sections.
            var interactiveSections = new List<IBaseInteractive>(diagram.QueryArtefacts(ArtefactType.Section));

            // Reserve space for all the view sections, so that we don't trigger heap re-allocations.
            var viewSections = new List<DiagramSection>(interactiveSections.Count);

            // Draw the sections in z-order from back to front. This assumes a different z-order for each section!
            interactiveSections.Sort(BaseWpfGraphicsContext.CompareByZOrder);

            // Convert each interactive object to a view-model section.
            foreach (IBaseInteractive section in interactiveSections)
            {
                // Labels are tested before dimensions; an artefact implementing both is treated as
                // a label.
                if (section is ILabel)
                {
                    viewSections.Add(new LabelDiagramSection((ILabel) section));
                }
                else
                {
                    if (section is IDimension)
                    {
                        viewSections.Add(new DimensionDiagramSection((IDimension) section));
                    }
                    else
                    {
                        viewSections.Add(new DiagramSection(section));
                    }
                }
            }
            _sections = new ObservableCollection<DiagramSection>(viewSections);

            SelectSectionCommand = new DelegateCommand(OnSelectSection, CanExecuteSelectSection);
            DragSectionCommand = new DelegateCommand(OnDragSection, CanExecuteDragSection);
        }

        #endregion //Creation

        #region Behaviour

        /// <summary>
        /// Create a structure containing the UI for display. 
        /// </summary>
        /// <param name="reportingControls">Collection of controls to be added to the view</param>
        /// <param name="ribbonTabs">Gets populated with a tabs definition of ribbon controls to accompany this view.</param>
        public FrameworkElement CreateView(IEnumerable<Group> reportingControls, out IEnumerable<Tab> ribbonTabs)
        {
            var viewImage = new InteractiveDiagramControl();
            var viewTabs = new DiagramTab();

            // Add customized reporting controls to the diagram tab.
            if (reportingControls != null)
            {
                foreach (Group group in reportingControls)
                {
                    viewTabs.Items.Add(group);
                }
            }

            viewImage.DataContext = this;
            viewTabs.DataContext = _diagramTabViewModel;

            // Assign view outputs.
            ribbonTabs = new[] {viewTabs};
            return viewImage;
        }

        /// <summary>
        /// Restore the drawing back to the original definition.
        /// Invoked if the user wants to discard any changes.
        /// </summary>
        internal void DiscardChanges()
        {
            // Resets every section, which restores edited positions and deleted labels to the
            // source's original state.
            foreach (DiagramSection section in _sections)
            {
                section.Reset();
            }
        }

        /// <summary>
        /// Establish whether the delete command is applicable to the currently selected item.
        /// </summary>
        internal bool CanDeleteSelection()
        {
            if (_selectedItem != null)
            {
                DiagramSection section = _selectedItem;
                return (section.CanDelete && (section.IsDeleted == false));
            }
            return false;
        }

        /// <summary>
        /// Delete the currently selected item.
        /// </summary>
        internal void DeleteSelection()
        {
            if (_selectedItem != null)
            {
                DiagramSection section = _selectedItem;
                if (section.CanDelete && (section.IsDeleted == false))
                {
                    // Selection is cleared first so the deleted section does not stay selected and
                    // visible to commands.
                    SelectedItem = null;
                    section.IsDeleted = true;
                }
            }
        }

        /// <summary>
        /// Apply any pending changes in the diagram to the final save destination.
        /// </summary>
        public void CommitChanges(string key, ICriStateSource stateSource)
        {
            // Without a state source the edits are not saved but remain in the diagram.
            if (stateSource != null)
            {
                string content = _diagram.SerializeEditState();

                // Stored per report under the given key, so edits travel with the saved report.
                stateSource.SaveState(key, CriStateScope.CriReport, content);
            }
        }

        private bool CanExecuteSelectSection(object parameter)
        {
            // The parameter is either a section directly or a selection parameter from the view
            // whose Tag identifies the target.
            var select = parameter as ISelectParameter;
            DiagramSection section = null;
            if (null == select)
            {
                section = parameter as DiagramSection;
                return section != null && section.CanSelect;
            }

            // A Tag equal to this view model means the background was clicked, which is always
            // allowed so it can clear the selection.
            if (select.Tag == this)
            {
                // The selection state is set during the can-execute check, so querying the command
                // also affects the parameter.
                select.SetSelectionState(false, true);
                return true;
            }

            section = select.Tag as DiagramSection;
            select.SetSelectionState(false, true);

            return section != null && section.CanSelect;
        }

        private void OnSelectSection(object parameter)
        {
            var select = parameter as ISelectParameter;
            DiagramSection section = null;
            if (null == select)
            {
                section = parameter as DiagramSection;
                SelectedItem = section;
                return;
            }

            // Clicking the background deselects everything.
            if (select.Tag == this)
            {
                SelectedItem = null;
                return;

            }

            section = select.Tag as DiagramSection;
            // The same section can arrive with IsSelection false, which deselects instead of
            // selecting.
            if (select.IsSelection)
            {
                SelectedItem = section;
            }
            else
            {
                SelectedItem = null;
            }
        }

        private bool CanExecuteDragSection(object parameter)
        {
            var drag = parameter as IDragParameter;
            if (null != drag)
            {
                var section = drag.Tag as DiagramSection;
                return section != null && section.CanMove;
            }
            return false;
        }

        private void OnDragSection(object parameter)
        {
            // The section is not null-checked here; execution relies on CanExecuteDragSection
            // having confirmed a movable section.
            var drag = parameter as IDragParameter;
            if (null != drag)
            {
                var section = drag.Tag as DiagramSection;
                section.UpdatePosition(drag.HorizontalDelta, drag.VerticalDelta);
            }
        }

        #endregion //Behaviour
    }
}
