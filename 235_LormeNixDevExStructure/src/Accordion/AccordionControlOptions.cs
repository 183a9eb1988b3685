/*
 * Holds the settings that configure an accordion before it is built. The LormeNixAccordionControl
 * constructor copies most of them into readonly fields, so changing an options object after the
 * control exists has no effect on that control.
 */
using System.Drawing;

namespace LormeNix.DevEx.Structure.Accordion
{
    public class AccordionControlOptions
    {
        /// <summary>
        /// Called with the Tag of any clicked item element, which is the CommandTag of that item's
        /// options.
        /// </summary>
        private StartCommand _commandStart;
        /// <summary>
        /// When true, opening a collapsed group collapses every other top-level group that does not
        /// contain it.
        /// </summary>
        private bool _onlyAllowOneGroupExpand;
        private string _controlName;
        private string _accordionSkinName;
        /// <summary>
        /// The base color for every element, and also the control background when a skin name is
        /// given. Level darkening starts from this value.
        /// </summary>
        private Color _defaultBackColor;
        /// <summary>
        /// When true, each element is darkened by 5% per Level of its options.
        /// </summary>
        private bool _colorDarkensAtLevelChange;
        /// <summary>
        /// When true, each item is wrapped in a group whose header is hidden, which adds one extra
        /// indent step.
        /// </summary>
        private bool _childElementsDoubleIndent;
        private bool _keepInAlphaOrder;

        public StartCommand CommandStart
        {
            get => _commandStart;
            set => _commandStart = value;
        }

        public bool OnlyAllowOneGroupExpand
        {
            get => _onlyAllowOneGroupExpand;
            set => _onlyAllowOneGroupExpand = value;
        }

        public string ControlName
        {
            get => _controlName;
            set => _controlName = value;
        }

        public string AccordionSkinName
        {
            get => _accordionSkinName;
            set => _accordionSkinName = value;
        }

        public Color DefaultBackColor
        {
            get => _defaultBackColor;
            set => _defaultBackColor = value;
        }

        public bool ColorDarkensAtLevelChange
        {
            get => _colorDarkensAtLevelChange;
            set => _colorDarkensAtLevelChange = value;
        }

        public bool ChildElementsDoubleIndent
        {
            get => _childElementsDoubleIndent;
            set => _childElementsDoubleIndent = value;
        }

        public bool KeepInAlphaOrder
        {
            get => _keepInAlphaOrder;
            set => _keepInAlphaOrder = value;
        }

        /// <summary>
        /// The options start opaque with a fixed light back color, and every flag starts false.
        /// </summary>
        public AccordionControlOptions(string controlName)
        {
            _controlName = controlName;
            _defaultBackColor = Color.FromArgb(255, 235, 236, 239);
        }
    }
}
