using System;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Autoframe;
using Daldaren.Entity;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The properties of an auto-framed roof area, which no part declares (written from the auto-frame
    /// entity of part 004): the template chosen for the roofscape with its variables, the recognizer
    /// that found it, the roofscape's own variables, the roof lines framed and the point clicked.
    /// </summary>
    [Serializable]
    public class AutoFrameProperties
    {
        public AutoFrameProperties()
            : this(Guid.Empty)
        {
        }

        public AutoFrameProperties(Guid roofscapeID)
        {
            ChosenTemplate = new FramingTemplateSelection(roofscapeID);
            ChosenRecognizer = new RoofscapeRecognizerSelection(roofscapeID);
            RoofscapeVariables = new CommonVariableCollection();
            RoofLines = new TrussSetGeometricLineCollection();
        }

        public FramingTemplateSelection ChosenTemplate { get; set; }

        public RoofscapeRecognizerSelection ChosenRecognizer { get; set; }

        public CommonVariableCollection RoofscapeVariables { get; set; }

        public TrussSetGeometricLineCollection RoofLines { get; private set; }

        public PointF ClickedPoint { get; set; }

        /// <summary>
        /// Back to no choice: no template or recognizer chosen (the roofscape's id is kept), no
        /// variables, no roof lines, no point clicked.
        /// </summary>
        public void InitializeDefaultValues()
        {
            Guid roofscapeID = ChosenTemplate == null ? Guid.Empty : ChosenTemplate.Properties.RoofscapeID;
            ChosenTemplate = new FramingTemplateSelection(roofscapeID);
            ChosenRecognizer = new RoofscapeRecognizerSelection(roofscapeID);
            RoofscapeVariables = new CommonVariableCollection();
            RoofLines.Clear();
            ClickedPoint = PointF.Empty;
        }
    }

    /// <summary>
    /// The template chosen for a roofscape.
    /// </summary>
    [Serializable]
    public class FramingTemplateSelection
    {
        public FramingTemplateSelection(Guid roofscapeID)
        {
            Properties = new FramingTemplateSelectionProperties(roofscapeID);
        }

        public FramingTemplateSelectionProperties Properties { get; set; }
    }

    /// <summary>
    /// The roofscape's id, the templates offered for it, the one selected and its variables.
    /// </summary>
    [Serializable]
    public class FramingTemplateSelectionProperties
    {
        public FramingTemplateSelectionProperties(Guid roofscapeID)
        {
            RoofscapeID = roofscapeID;
            Templates = new List<FramingTemplate>();
            TemplateVariables = new CommonVariableCollection();
        }

        public Guid RoofscapeID { get; private set; }

        public List<FramingTemplate> Templates { get; private set; }

        public FramingTemplate SelectedTemplate { get; set; }

        public CommonVariableCollection TemplateVariables { get; set; }

        /// <summary>
        /// The name shown for the choice: the roofscape's, with the recognizer's in brackets.
        /// </summary>
        public string RoofscapeName { get; set; }

        /// <summary>
        /// The roofscape of the id among those the auto-frame works with (null when it is not there).
        /// </summary>
        public Roofscape Roofscape
        {
            get { return RoofscapeContainer.Find(RoofscapeID); }
        }
    }

    /// <summary>
    /// The recognizer that found the roofscape.
    /// </summary>
    [Serializable]
    public class RoofscapeRecognizerSelection
    {
        public RoofscapeRecognizerSelection()
            : this(Guid.Empty)
        {
        }

        public RoofscapeRecognizerSelection(Guid roofscapeID)
        {
            Properties = new RoofscapeRecognizerSelectionProperties { RoofscapeID = roofscapeID };
        }

        public RoofscapeRecognizerSelectionProperties Properties { get; set; }
    }

    [Serializable]
    public class RoofscapeRecognizerSelectionProperties
    {
        public RoofscapeRecognizer SelectedRecognizer { get; set; }

        /// <summary>
        /// The id of the roofscape the recognizer is of.
        /// </summary>
        public Guid RoofscapeID { get; set; }

        /// <summary>
        /// That roofscape among those the auto-frame works with (null when it is not there).
        /// </summary>
        public Roofscape Roofscape
        {
            get { return RoofscapeContainer.Find(RoofscapeID); }
        }
    }
}
