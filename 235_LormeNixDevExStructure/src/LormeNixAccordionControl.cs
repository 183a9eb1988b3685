/*
 * Implements the DevExpress accordion that LormeNixAccordionHelper builds and updates. The
 * constructor copies the options into readonly fields and applies the name and optional skin.
 * CreateGroupElement and CreateItemElement turn option objects into elements and give them a back
 * color darkened by level. A single ElementClick handler either runs the start command with the
 * item's Tag or collapses the other top-level groups.
 */
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.UserSkins;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Navigation;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using LormeNix.DevEx.Structure.Accordion;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;


namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Internal, so outside code reaches it only through the helper, which returns it as a plain
    /// Control.
    /// </summary>
    internal class LormeNixAccordionControl : AccordionControl
    {
        /// <summary>
        /// These fields are fixed at construction. Changing them needs a new control.
        /// </summary>
        private readonly StartCommand _commandStart;
        private readonly bool _onlyAllowOneGroupExpand;
        private readonly Color _backColor;
        private readonly bool _colorDarkenAtLevelChange;
        private readonly bool _childElementsDoubleIndent;
        /// <summary>
        /// The Tag given to the hidden-header wrapper groups. The helper compares Tag.ToString()
        /// with IndentTag to recognize them when updating and sorting.
        /// </summary>
        private const string _indentHeader = "indentHeader";

        internal string IndentTag { get => _indentHeader; }

        /// <summary>
        /// Registers the assembly of LormeNixSkins once per type, before any instance can ask for a
        /// skin from it.
        /// </summary>
        static LormeNixAccordionControl()
        {
            Assembly designAssbly = typeof(LormeNixSkins).Assembly;
            SkinManager.Default.RegisterAssembly(designAssbly);
        }

        public LormeNixAccordionControl(AccordionControlOptions controlOptions)
        {
            _commandStart = controlOptions.CommandStart;
            _backColor = controlOptions.DefaultBackColor;
            _onlyAllowOneGroupExpand = controlOptions.OnlyAllowOneGroupExpand;
            _colorDarkenAtLevelChange = controlOptions.ColorDarkensAtLevelChange;
            _childElementsDoubleIndent = controlOptions.ChildElementsDoubleIndent;
            // Runs after the fields are assigned, because it reads _backColor.
            InitializeControl(controlOptions.ControlName, controlOptions.AccordionSkinName);
        }

        private void InitializeControl(string controlName, string skinName)
        {
            // Batches the property changes into one layout pass, so EndUpdate must always follow.
            this.BeginUpdate();
            this.Name = controlName;
            Text = controlName;
            // With a null or empty skin name the default look and feel stays in effect, and the
            // control background is not set from the options.
            if (!string.IsNullOrEmpty(skinName))
            {
                LookAndFeel.UseDefaultLookAndFeel = false;
                LookAndFeel.Style = LookAndFeelStyle.Skin;
                LookAndFeel.SkinName = skinName;
                Appearance.AccordionControl.BackColor = _backColor;
            }
            // Subscribed once per instance. All clicks on groups and items go through this one
            // handler.
            ElementClick += QuickCommandControl_ElementClick;
            this.EndUpdate();
        }

        /// <summary>
        /// Searches depth first through nested groups for an exact reference match. It returns
        /// false at once for a non-group element, and it never compares groupElement itself with
        /// the item sought.
        /// </summary>
        private bool ContainsElement(AccordionControlElement groupElement, AccordionControlElement itemLookingFor)
        {
            if (groupElement.Style == ElementStyle.Group)
            {
                foreach (AccordionControlElement item in groupElement.Elements)
                {
                    if (item == itemLookingFor)
                    {
                        return true;
                    }
                    else
                    {
                        if (ContainsElement(item, itemLookingFor))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public AccordionControlElement CreateGroupElement(AccordionGroupOptions options)
        {

            AccordionControlElement tempGroup = new AccordionControlElement();
            tempGroup.Style = ElementStyle.Group;
            tempGroup.Text = options.Name;
            // The options' Level decides how much the group is darkened.
            ModifyElementBackColor(tempGroup, options.Level);
            tempGroup.Image = options.DisplayImage;
            return tempGroup;
        }

        private void ModifyElementBackColor(AccordionControlElement element, int levelOfDarkness)
        {
            element.Appearance.Normal.BackColor = _backColor;
            if (_colorDarkenAtLevelChange)
            {
                // For example, Level 2 gives -0.1, so each channel is scaled by 0.9, and the
                // default (235,236,239) becomes (211,212,215) after truncation. Level 0 leaves the
                // color unchanged. Level 20 gives black, and a higher Level gives negative
                // channels, which Color.FromArgb rejects with an exception.
                var correctionFactor = -0.05f * levelOfDarkness;
                element.Appearance.Normal.BackColor = ChangeColorBrightness(element.Appearance.Normal.BackColor, correctionFactor);
            }
        }

        public AccordionControlElement CreateItemElement(AccordionItemOptions options)
        {

            AccordionControlElement tempItem = new AccordionControlElement();
            tempItem.Style = ElementStyle.Item;
            tempItem.Text = options.Name;
            tempItem.Appearance.Normal.Options.UseFont = false;         //This is so it will use the Fonts declared in our DevEx UserControls. 
            // This Tag is what the click handler passes to the start command.
            tempItem.Tag = options.CommandTag;
            tempItem.Image = options.DisplayImage;
            ModifyElementBackColor(tempItem, options.Level);

            // Returns a header-less group holding the item instead of the item itself. The wrapper
            // gets the same name, image and level color, and the helper's Enabled and Visible
            // assignments then land on the wrapper.
            if (_childElementsDoubleIndent)
            {
                var header = CreateGroupElement(options);
                header.HeaderVisible = false;
                header.Tag = _indentHeader;
                header.Elements.Add(tempItem);
                header.Text = options.Name;
                return header;
            }
            
            return tempItem;
        }

        /// <summary>
        /// A negative factor scales each channel toward black by (1 + factor). A zero or positive
        /// factor moves each channel that fraction of the way toward 255. Alpha is kept, and the
        /// fractions are truncated by the int casts.
        /// </summary>
        private static Color ChangeColorBrightness(Color color, float correctionFactor)
        {
            float red = color.R;
            float green = color.G;
            float blue = color.B;

            if (correctionFactor < 0)
            {
                correctionFactor = 1 + correctionFactor;
                red *= correctionFactor;
                green *= correctionFactor;
                blue *= correctionFactor;
            }
            else
            {
                red = (255 - red) * correctionFactor + red;
                green = (255 - green) * correctionFactor + green;
                blue = (255 - blue) * correctionFactor + blue;
            }

            return Color.FromArgb(color.A, (int)red, (int)green, (int)blue);
        }

        /// <summary>
        /// Item clicks and group clicks take separate paths. Clicks on anything else, or group
        /// clicks when single-expand is off, do nothing here.
        /// </summary>
        private void QuickCommandControl_ElementClick(object sender, DevExpress.XtraBars.Navigation.ElementClickEventArgs e)
        {
            AccordionControlElement elementClicked = e.Element;

            if (elementClicked != null && elementClicked.Style == ElementStyle.Item)
            {
                if (_commandStart != null)
                {
                    // A null command simply makes item clicks no-ops.
                    _commandStart(elementClicked.Tag);
                }
            }
            else if (elementClicked != null && elementClicked.Style == ElementStyle.Group && _onlyAllowOneGroupExpand)
            {
                // Only acts when the clicked group is not yet Expanded, so clicking an open group
                // leaves the others alone.
                if (!elementClicked.Expanded)
                {
                    // Only top-level Elements are scanned, so sibling groups nested deeper are not
                    // collapsed.
                    foreach (AccordionControlElement element in Elements)
                    {
                        if (element.Style == ElementStyle.Group)
                        {
                            if (element != elementClicked)
                            {
                                // Skips any group that contains the clicked one, so its ancestors
                                // stay open.
                                if (!ContainsElement(element, elementClicked))
                                {
                                    element.Expanded = false;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
