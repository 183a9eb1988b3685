using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Daldaren.Autoframe;
using Daldaren.Entity;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

// The grids of the roofscape library, which no part declares (written from part 088's auto-frame
// manager): the library's roofscapes as a tree (each roofscape with its recognizers and templates),
// the choice of a template from it, and each item's preview image.
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The roofscapes of a library (held, not copied: the items' image updates land in them, and the
    /// whole container is what is saved back to the library), one item each, and the roofscape,
    /// recognizer and template the user chose from it.
    /// </summary>
    [Serializable]
    public class DisplayRoofscapeContainer : PropertyGridListContainer, ILibrarySettingsAccessorConsumer
    {
        [NonSerialized]
        private ILibrarySettingsAccessor librarySettingsAccessor;

        public DisplayRoofscapeContainer(RoofscapeCollection roofscapes)
            : base("Framing Sets")
        {
            ContainedCollection = roofscapes ?? new RoofscapeCollection();
            foreach (Roofscape roofscape in ContainedCollection)
            {
                Add(new DisplayRoofscapeProperties(roofscape));
            }
        }

        [Browsable(false)]
        public RoofscapeCollection ContainedCollection { get; private set; }

        [Browsable(false)]
        public ILibrarySettingsAccessor LibrarySettingsAccessor
        {
            get { return librarySettingsAccessor; }
            set { librarySettingsAccessor = value; }
        }

        /// <summary>
        /// The facility whose library the roofscapes are of.
        /// </summary>
        [Browsable(false)]
        public Guid FacilityID { get; set; }

        /// <summary>
        /// The roofscape chosen (null until a choice is made, and after a cancel).
        /// </summary>
        [Browsable(false)]
        public Roofscape SelectedRoofscape { get; private set; }

        /// <summary>
        /// The recognizer chosen with it: the one picked, else the roofscape's default recognizer, else
        /// its first.
        /// </summary>
        [Browsable(false)]
        public RoofscapeRecognizer SelectedRecognizer { get; private set; }

        /// <summary>
        /// The template chosen, as the grid of its selection (a copy of the template with its variables).
        /// </summary>
        [Browsable(false)]
        public DisplayFramingTemplateSelectionProperties SelectedTemplate { get; private set; }

        /// <summary>
        /// The roofscape items.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<DisplayRoofscapeProperties> DisplayedRoofscapes
        {
            get { return this.OfType<DisplayRoofscapeProperties>(); }
        }

        /// <summary>
        /// Takes the choice an item makes: a template gives its roofscape and itself; a recognizer its
        /// roofscape and itself, with the roofscape's first template; a roofscape itself, its first
        /// template. The recognizer, where none is picked, is the roofscape's default one (else its
        /// first). An item of no template leaves no choice. True when a template is chosen.
        /// </summary>
        public bool Select(IDisplayProperties item)
        {
            DisplayRoofscapeProperties roofscapeProps = null;
            RoofscapeRecognizer recognizer = null;
            FramingTemplate template = null;
            if (item is DisplayFramingTemplateProperties)
            {
                roofscapeProps = ((DisplayFramingTemplateProperties)item).ParentRoofscapeProps;
                template = ((DisplayFramingTemplateProperties)item).Template;
            }
            else if (item is DisplayRoofscapeRecognizerProperties)
            {
                roofscapeProps = ((DisplayRoofscapeRecognizerProperties)item).ParentRoofscapeProps;
                recognizer = ((DisplayRoofscapeRecognizerProperties)item).Recognizer;
            }
            else if (item is DisplayRoofscapeProperties)
            {
                roofscapeProps = (DisplayRoofscapeProperties)item;
            }
            if (roofscapeProps == null)
                return false;
            Roofscape roofscape = roofscapeProps.Roofscape;
            if (template == null)
                template = roofscape.LicensedTemplates.FirstOrDefault();
            if (recognizer == null)
                recognizer = roofscape.Recognizers.FirstOrDefault(r => r.Properties.DefaultRecognizer) ?? roofscape.Recognizers.FirstOrDefault();
            if (template == null || recognizer == null)
                return false;
            FramingTemplateSelectionProperties selection = new FramingTemplateSelectionProperties(roofscape.ID)
            {
                SelectedTemplate = template,
                TemplateVariables = new CommonVariableCollection(template.Variables)
            };
            SelectedRoofscape = roofscape;
            SelectedRecognizer = recognizer;
            SelectedTemplate = new DisplayFramingTemplateSelectionProperties(selection);
            return true;
        }

        /// <summary>
        /// Drops the choice (the dialog was cancelled).
        /// </summary>
        public void ClearSelection()
        {
            SelectedRoofscape = null;
            SelectedRecognizer = null;
            SelectedTemplate = null;
        }
    }

    /// <summary>
    /// A roofscape of the library (the roofscape itself): its recognizers' and templates' items as its
    /// children, and its preview image.
    /// </summary>
    [Serializable]
    public class DisplayRoofscapeProperties : DisplayPropertiesBase
    {
        public DisplayRoofscapeProperties(Roofscape roofscape)
        {
            Roofscape = roofscape;
            foreach (RoofscapeRecognizer recognizer in roofscape.Recognizers)
            {
                Add(new DisplayRoofscapeRecognizerProperties(recognizer, this));
            }
            foreach (FramingTemplate template in roofscape.Templates)
            {
                Add(new DisplayFramingTemplateProperties(template, this));
            }
        }

        [Browsable(false)]
        public Roofscape Roofscape { get; private set; }

        [Browsable(false)]
        public string DisplayName
        {
            get { return Roofscape.Properties.Name; }
        }

        /// <summary>
        /// The items of the roofscape's recognizers.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<DisplayPropertiesBase> DisplayedContainedRoofscapeRecognizers
        {
            get { return this.OfType<DisplayRoofscapeRecognizerProperties>(); }
        }

        [Browsable(false)]
        public IEnumerable<DisplayFramingTemplateProperties> DisplayedContainedFramingTemplates
        {
            get { return this.OfType<DisplayFramingTemplateProperties>(); }
        }

        /// <summary>
        /// Gives the roofscape the preview image.
        /// </summary>
        public void UpdateDynamicImage(RoofscapeContainerCollection imageObjects, LineEndPoint depthPoint, RoofLine perspectiveLine,
            RectangleF viewRectangle, TrussSetGeometricLineCollection roofLines)
        {
            DisplayRoofscapeImage.Update(Roofscape, imageObjects, depthPoint, perspectiveLine, viewRectangle, roofLines);
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return DisplayName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }

        /// <summary>
        /// The roofscape the item shows (a copy of it is made with new Roofscape(item)).
        /// </summary>
        public static implicit operator Roofscape(DisplayRoofscapeProperties properties)
        {
            return properties == null ? null : properties.Roofscape;
        }
    }

    /// <summary>
    /// A recognizer of a library roofscape (the recognizer itself), with the roofscape's item.
    /// </summary>
    [Serializable]
    public class DisplayRoofscapeRecognizerProperties : DisplayPropertiesBase
    {
        public DisplayRoofscapeRecognizerProperties(RoofscapeRecognizer recognizer, DisplayRoofscapeProperties parent)
        {
            Recognizer = recognizer;
            ParentRoofscapeProps = parent;
        }

        [Browsable(false)]
        public RoofscapeRecognizer Recognizer { get; private set; }

        [Browsable(false)]
        public DisplayRoofscapeProperties ParentRoofscapeProps { get; private set; }

        [Browsable(false)]
        public string DisplayName
        {
            get { return Recognizer.Properties.Name; }
        }

        /// <summary>
        /// Gives the recognizer the preview image.
        /// </summary>
        public void UpdateDynamicImage(RoofscapeContainerCollection imageObjects, LineEndPoint depthPoint, RoofLine perspectiveLine,
            RectangleF viewRectangle, TrussSetGeometricLineCollection roofLines)
        {
            DisplayRoofscapeImage.Update(Recognizer, imageObjects, depthPoint, perspectiveLine, viewRectangle, roofLines);
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return DisplayName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }

        public static implicit operator RoofscapeRecognizer(DisplayRoofscapeRecognizerProperties properties)
        {
            return properties == null ? null : properties.Recognizer;
        }
    }

    /// <summary>
    /// A template of a library roofscape (the template itself), with the roofscape's item.
    /// </summary>
    [Serializable]
    public class DisplayFramingTemplateProperties : DisplayPropertiesBase
    {
        public DisplayFramingTemplateProperties(FramingTemplate template, DisplayRoofscapeProperties parent)
        {
            Template = template;
            ParentRoofscapeProps = parent;
        }

        [Browsable(false)]
        public FramingTemplate Template { get; private set; }

        [Browsable(false)]
        public DisplayRoofscapeProperties ParentRoofscapeProps { get; private set; }

        [Browsable(false)]
        public string DisplayName
        {
            get { return Template.Properties.Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return DisplayName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }

        public static implicit operator FramingTemplate(DisplayFramingTemplateProperties properties)
        {
            return properties == null ? null : properties.Template;
        }
    }

    /// <summary>
    /// Sets a roofscape's or recognizer's preview image.
    /// </summary>
    internal static class DisplayRoofscapeImage
    {
        internal static void Update(IContainRoofscapeImages target, RoofscapeContainerCollection imageObjects, LineEndPoint depthPoint,
            RoofLine perspectiveLine, RectangleF viewRectangle, TrussSetGeometricLineCollection roofLines)
        {
            if (!ReferenceEquals(target.ImageObjects, imageObjects))
            {
                target.ImageObjects.Clear();
                if (imageObjects != null)
                {
                    foreach (RoofscapeContainerBase item in imageObjects)
                        target.ImageObjects.Add(item);
                }
            }
            target.ImageDepthPoint = depthPoint;
            target.ImagePerspectiveLine = perspectiveLine;
            target.ImageViewRectangle = viewRectangle;
            if (!ReferenceEquals(target.ImageRoofLines, roofLines))
            {
                target.ImageRoofLines.Clear();
                if (roofLines != null)
                    target.ImageRoofLines.AddRange(roofLines);
            }
        }
    }
}

namespace Daldaren.Shared.DesignedDialogs
{
    /// <summary>
    /// The dialog of the framing set input: the roofscape library's tree (roofscapes, their recognizers
    /// and templates); OK takes the item selected as the container's choice, Cancel leaves none.
    /// </summary>
    public class InputFramingSetDialog : DialogFormBase
    {
        private readonly TreeView tree = new TreeView { HideSelection = false };

        public InputFramingSetDialog()
            : this(null)
        {
        }

        public InputFramingSetDialog(DisplayPropertiesBase dispProps)
            : base(dispProps)
        {
            ClientSize = new Size(360, 420);
            tree.SetBounds(8, 8, 344, 370);
            tree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(tree);
            okButton.Location = new Point(196, 388);
            cancelButton.Location = new Point(277, 388);
            AutoDisplayCheckBoxVisibility = false;
            DisplayRoofscapeContainer container = dispProps as DisplayRoofscapeContainer;
            if (container == null)
                return;
            Text = container.ContainerName;
            foreach (DisplayRoofscapeProperties roofscape in container.DisplayedRoofscapes)
            {
                TreeNode roofscapeNode = new TreeNode(roofscape.DisplayName) { Tag = roofscape };
                foreach (IDisplayProperties child in roofscape)
                {
                    DisplayPropertiesBase item = child as DisplayPropertiesBase;
                    if (item != null)
                        roofscapeNode.Nodes.Add(new TreeNode(item.DisplayPropertyName) { Tag = item });
                }
                tree.Nodes.Add(roofscapeNode);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            DisplayRoofscapeContainer container = AttachedDisplayProperties as DisplayRoofscapeContainer;
            if (container != null)
            {
                container.ClearSelection();
                if (DialogResult == DialogResult.OK && tree.SelectedNode != null)
                    container.Select(tree.SelectedNode.Tag as IDisplayProperties);
            }
            base.OnFormClosing(e);
        }
    }

    /// <summary>
    /// The dialog of the auto-frame's member removal: whether to take out the auto-framed areas, the
    /// members made by hand that are no girders, and the girders made by hand (the settings' check
    /// boxes, written back on OK).
    /// </summary>
    public class RemoveMembersDialog : DialogFormBase
    {
        private readonly CheckBox autoFramedAreas = new CheckBox { AutoSize = true, Text = "Auto-framed areas" };
        private readonly CheckBox manualNonGirders = new CheckBox { AutoSize = true, Text = "Manually input non-girders" };
        private readonly CheckBox manualGirders = new CheckBox { AutoSize = true, Text = "Manually input girders" };

        public RemoveMembersDialog()
            : this(null)
        {
        }

        public RemoveMembersDialog(DisplayPropertiesBase dispProps)
            : base(dispProps)
        {
            ClientSize = new Size(300, 140);
            autoFramedAreas.Location = new Point(12, 12);
            manualNonGirders.Location = new Point(12, 38);
            manualGirders.Location = new Point(12, 64);
            Controls.Add(autoFramedAreas);
            Controls.Add(manualNonGirders);
            Controls.Add(manualGirders);
            okButton.Location = new Point(136, 106);
            cancelButton.Location = new Point(217, 106);
            AutoDisplayCheckBoxVisibility = false;
            DisplayRemoveMemberSettings settings = dispProps as DisplayRemoveMemberSettings;
            if (settings == null)
                return;
            Text = settings.DisplayPropertyName;
            autoFramedAreas.Checked = settings.ContainedProps.DeleteAutoFramedAreas;
            manualNonGirders.Checked = settings.ContainedProps.DeleteManualNonGirders;
            manualGirders.Checked = settings.ContainedProps.DeleteManualGirders;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            DisplayRemoveMemberSettings settings = AttachedDisplayProperties as DisplayRemoveMemberSettings;
            if (settings != null && DialogResult == DialogResult.OK)
            {
                settings.ContainedProps.DeleteAutoFramedAreas = autoFramedAreas.Checked;
                settings.ContainedProps.DeleteManualNonGirders = manualNonGirders.Checked;
                settings.ContainedProps.DeleteManualGirders = manualGirders.Checked;
            }
            base.OnFormClosing(e);
        }
    }
}
