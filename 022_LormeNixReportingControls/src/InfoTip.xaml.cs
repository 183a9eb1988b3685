/*
 * Shows a header, a description and an optional help topic as a tooltip-style control, and ties
 * the help topic to HelpProvider while the tooltip is open. When the tooltip opens and a topic is
 * set, the topic becomes HelpProvider's override path and SingleShotOverride is switched on.
 * Closing the tooltip resets both values, so the override lasts only while the tooltip is open.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.Controls
{
    public partial class InfoTip
    {
        /// <summary>
        /// These are registered without metadata, so each defaults to null until set.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(InfoTip));
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(InfoTip));
        public static readonly DependencyProperty HelpTopicProperty = DependencyProperty.Register("HelpTopic", typeof(string), typeof(InfoTip));

        public InfoTip()
        {
            InitializeComponent();
        }
        [Localizability(LocalizationCategory.Text, Modifiability = Modifiability.Modifiable, Readability = Readability.Readable)]
        public string Header
        {
            get { return (String)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
        [Localizability(LocalizationCategory.Text, Modifiability = Modifiability.Modifiable, Readability = Readability.Readable)]
        public string Description
        {
            get { return (String)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }
        /// <summary>
        /// Marked unmodifiable and unreadable, so localization tools leave the topic path
        /// untranslated.
        /// </summary>
        [Localizability(LocalizationCategory.Text, Modifiability = Modifiability.Unmodifiable, Readability = Readability.Unreadable)]
        public string HelpTopic
        {
            get { return (String)GetValue(HelpTopicProperty); }
            set { SetValue(HelpTopicProperty, value); }
        }

        private bool HasHelp{ get { return (!string.IsNullOrEmpty(this.HelpTopic)); } }
        /// <summary>
        /// Collapsed rather than Hidden, so no layout space is kept when HelpTopic is null or
        /// empty.
        /// </summary>
        public Visibility HelpVisibility
        {
            get
            {
                if (!this.HasHelp)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// With no topic, HelpProvider's current override is left as it is.
        /// </summary>
        private void InfoTipImageToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (this.HasHelp)
            {
                HelpProvider.OverrideTopicPath = this.HelpTopic;
                HelpProvider.SingleShotOverride = true;
            }
        }

        /// <summary>
        /// Resets both values even if opening set nothing.
        /// </summary>
        private void InfoTipImageToolTipClosing(object sender, ToolTipEventArgs e)
        {
            HelpProvider.OverrideTopicPath = string.Empty;
            HelpProvider.SingleShotOverride = false;
        }
    }
}
