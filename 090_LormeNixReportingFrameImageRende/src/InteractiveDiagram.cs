using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Enumerations = LormeNix.Reporting.FrameImageHelper.Enumerations;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// A frame diagram laid out once (its truss plot) and answered as an interactive diagram: its
    /// dimensions are the artefacts the user moves along their axis or deletes; the edits are kept as
    /// XML (a Dimension element for each edited dimension: its id, offset and whether deleted) and
    /// applied again when the diagram is made from the same state.
    /// </summary>
    internal sealed class InteractiveDiagram : IDiagram
    {
        private readonly Diagram _diagram;
        private readonly DiagramSelection _sourceSelection;
        private readonly Rectangle _outputArea;
        private readonly List<DimensionArtefact> _dimensions;

        public InteractiveDiagram(DiagramSelection selection, FrameOutputContext outputContext, Guid styleId, string editState)
        {
            _sourceSelection = selection;
            _outputArea = outputContext.RenderTarget.OutputArea;
            // No part singled out is the whole frame: its truss plot.
            DiagramSelection drawn = selection;
            if (selection.Focus == DiagramFocus.None)
            {
                drawn = new DiagramSelection(DiagramFocus.Diagram, selection.Frame);
            }

            _diagram = new Diagram(drawn, outputContext, null, styleId);
            DimPoint.ResetSavedDrawingData();
            _diagram.DrawTrussPlot(NullDeviceContext.EmptyInstance);
            _dimensions = _diagram.Dimensions.Select(dimension => new DimensionArtefact(_diagram, dimension)).ToList();
            ApplyEditState(editState);
        }

        public DiagramSelection SourceSelection => _sourceSelection;

        /// <summary>The dimensions answer for the dimension, wireframe dimension and section kinds; no other kind is held.</summary>
        public IList<IBaseInteractive> QueryArtefacts(ArtefactType type)
        {
            if (type == ArtefactType.Dimension || type == ArtefactType.WireFrameDimension || type == ArtefactType.Section)
            {
                return _dimensions.Cast<IBaseInteractive>().ToList();
            }

            return new List<IBaseInteractive>();
        }

        public string SerializeEditState()
        {
            var edits = new XElement("DiagramEdits");
            foreach (DimensionArtefact artefact in _dimensions.Where(artefact => artefact.Source.IsEdited))
            {
                edits.Add(new XElement("Dimension",
                    new XAttribute("Id", artefact.Source.InteractiveId),
                    new XAttribute("Offset", artefact.Source.InteractivePositionOffset.ToString("R", CultureInfo.InvariantCulture)),
                    new XAttribute("Deleted", artefact.Source.IsDeleted)));
            }

            return edits.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The laid-out truss plot, with the edits, drawn into the output area.</summary>
        public Drawing Draw()
        {
            var visual = new DrawingVisual();
            var area = new Rect(_outputArea.X, _outputArea.Y, _outputArea.Width, _outputArea.Height);
            using (DrawingContext context = visual.RenderOpen())
            {
                context.PushClip(new RectangleGeometry(area));
                _diagram.RenderLaidOutTrussPlot(new BaseWpfGraphicsContext(context, area));
                context.Pop();
            }

            Drawing drawing = visual.Drawing;
            drawing.Freeze();
            return drawing;
        }

        private void ApplyEditState(string editState)
        {
            if (string.IsNullOrWhiteSpace(editState))
            {
                return;
            }

            foreach (XElement edit in XElement.Parse(editState).Elements("Dimension"))
            {
                DimensionArtefact artefact = _dimensions.FirstOrDefault(candidate => candidate.Source.InteractiveId == (string)edit.Attribute("Id"));
                if (artefact != null)
                {
                    artefact.Delta = double.Parse((string)edit.Attribute("Offset"), CultureInfo.InvariantCulture);
                    artefact.IsDeleted = (bool)edit.Attribute("Deleted");
                }
            }
        }

        /// <summary>A dimension of the diagram as an interactive dimension.</summary>
        private sealed class DimensionArtefact : IDimension
        {
            private readonly Diagram _diagram;

            public DimensionArtefact(Diagram diagram, Dimension dimension)
            {
                _diagram = diagram;
                Source = dimension;
            }

            public Dimension Source { get; }

            public Vector2 Origin => Source.WorldOrigin;

            public int ZOrder => Source.ZOrder;

            public IList<Vector2> Bounds => Source.WorldBounds;

            public bool CanDelete => Source.CanDelete;

            public bool IsDeleted
            {
                get { return Source.IsDeleted; }
                set { Source.IsDeleted = value; }
            }

            public Vector2 MovementAxis => Source.MovementDirection;

            public double Delta
            {
                get { return Source.InteractivePositionOffset; }
                set { Source.InteractivePositionOffset = value; }
            }

            public string Id => Source.DefinitionId.ToString();

            public string Label => Source.DefinitionName;

            public Enumerations.DimensionOrientation Orientation => Source.Orientation;

            public IEnumerable<IDimensionPoint> DimensionPoints => Source.Points.Select(point => (IDimensionPoint)new DimensionPointArtefact(point.Origin)).ToList();

            public void Draw(ISimpleGraphicsContext graphicsContext)
            {
                Source.Draw(_diagram.PrepareToDraw(graphicsContext), _diagram.WmfPath);
            }

            public void Reset()
            {
                Source.ResetEdits();
            }
        }

        private sealed class DimensionPointArtefact : IDimensionPoint
        {
            public DimensionPointArtefact(Vector2 sourcePosition)
            {
                SourcePosition = sourcePosition;
            }

            public Vector2 SourcePosition { get; }
        }
    }
}
